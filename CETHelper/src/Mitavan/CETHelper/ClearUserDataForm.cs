/*
 * Lets the user pick categories of CET data for one installed version, shows how many files and
 * bytes each holds, and deletes the chosen ones. The constructor resolves the folders from the
 * instance's startup arguments, then init starts a background worker that fills counter fields
 * while a 100 ms timer copies them into the size labels until the worker reports completion.
 * Delete asks for confirmation, then a second BackgroundWorker runs deleteSelected with a shared
 * StatusIndicator that another 100 ms timer polls for text and progress; Cancel sets its cancel
 * flag, which the worker checks between items. Checkbox handlers keep the panel highlights and the
 * preferences/sub-settings checkboxes in step.
 */
namespace Mitavan.CETHelper {
    using global::CETHelper.ApplicationLogic;
    using Mitavan.CETLauncher;
    using Mitavan.CETLauncher.ApplicationLogic;
    using Mitavan.CETLauncher.ApplicationLogic.Data;
    using Mitavan.Utils;
    using Mitavan.Utils.Data;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public partial class ClearUserDataForm : CETBaseForm {
        /// <summary>
        /// Resolves the data folders for the given version id before any control exists. When no
        /// installed instance or no startup arguments are found, all four folder fields stay null;
        /// Directory.Exists(null) returns false, so size counting and most deletion steps then find
        /// nothing.
        /// </summary>
        public ClearUserDataForm(string versionId) {
            VersionId = versionId;
            currentInstance = InstalledInstance.GetByVersionId(versionId);
            if (currentInstance != null) {
                startupArguments = currentInstance.GetStartupArguments();
                if (startupArguments != null) {
                    writeFolder = startupArguments.GetWriteFolder();
                    // Cached data, installed extensions and log files all live in the write
                    // folder; preferences come from a separate path, and the catalog is the
                    // cetCatalog subfolder of the write folder.
                    cetDataFolder = writeFolder;
                    preferencesFolder = startupArguments.GetPreferencesFolder();
                    catalogFolder = Path.Combine(writeFolder, "cetCatalog");
                }
            }

            // Must run before the subSettings array and the handler wiring below, since it creates
            // the checkbox and label instances they refer to.
            InitializeComponent();

            // The three sub-checkboxes that checkPreferences cascades to and is recomputed from;
            // the third-party one stays hidden until a third-party file is found, yet still counts
            // in allSettingsChecked.
            subSettings = new CheckBox[] { checkCETSettings, checkSchemes, checkThirdPartySettings };

            updateCountTimer.Interval = 100;
            updateCountTimer.Tick += this.UpdateCountTimer_Tick;

            deleteWorker.DoWork += this.DeleteWorker_DoWork;
            deleteWorker.RunWorkerCompleted += this.DeleteWorker_RunWorkerCompleted;
            deleteUITimer.Interval = 100;
            deleteUITimer.Tick += this.DeleteUITimer_Tick;

            // The designer sets the cached data checkbox to checked before attaching its
            // CheckedChanged handler, so no event fired; this call brings every panel highlight in
            // line with the initial check states.
            checkedChanged();

            init();
        }
        private string writeFolder = null;
        private string cetDataFolder = null;
        private string preferencesFolder = null;
        private string catalogFolder = null;
        private CheckBox[] subSettings;
        /// <summary>
        /// Guard shared by the preferences cascade and the reverse update, so setting one checkbox
        /// from the other's handler does not start the opposite propagation.
        /// </summary>
        private bool settingsInProgress = false;

        public string VersionId { get; private set; }
        private InstalledInstance currentInstance;
        private CETStartupArguments startupArguments;

        /// <summary>
        /// Switches the dialog to uninstall mode. Setting checkInstalledExtensions fires its
        /// handler, which also checks cached data and colours the revert warning dark red, but
        /// those warning labels are hidden right after.
        /// </summary>
        public void InitializeUninstallDefaults() {
            this.checkCETCachedData.Checked = true;
            this.checkInstalledExtensions.Checked = true;
            this.checkLogFiles.Checked = true;


            labelTitle.Text = "Select which data to delete when uninstalling:";
            labelDeletingThisWillRevert.Hide();
            labelInstalledRuntimeVersion.Hide();

            this.Text = "Uninstall CET";
            btnDeleteSelected.Text = "Uninstall";
            btnDeleteSelected.Image = Mitavan.CETHelper.Properties.Resources.elevation_shield;
            btnDeleteSelected.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        /// <summary>
        /// Runs on the UI thread every 100 ms while sizes are counted. A count of -1 means the
        /// folder was not found and leaves the label empty; e.g. 3 files totalling 2,621,440 bytes
        /// show as "3 files, 2.50 MB".
        /// </summary>
        private void UpdateCountTimer_Tick(object sender, EventArgs e) {
            // The flag is read before the labels are written: it turns true only after counting
            // has finished, so the tick that sees it also writes the final totals before stopping
            // the timer.
            bool wasCompleted = this.updateCountCompleted;
            labelCachedDataSize.Text = this.cacheFilesCount < 0 ? "" : this.cacheFilesCount + " files, " + formatDiskSize(this.cacheFilesSizeBytes);
            labelLogFilesSize.Text = this.logFilesCount < 0 ? "" : this.logFilesCount + " files, " + formatDiskSize(this.logFilesSizeBytes);
            labelPreferencesSize.Text = this.preferencesFilesCount < 0 ? "" : this.preferencesFilesCount + " files, " + formatDiskSize(this.preferencesFilesSizeBytes);
            labelInstalledExtensionsSize.Text = this.installedExtensionFilesCount < 0 ? "" : this.installedExtensionFilesCount + " files, " + formatDiskSize(this.installedExtensionsSizeBytes);
            labelCatalogDataSize.Text = this.catalogFilesCount < 0 ? "" : this.catalogFilesCount + " files, " + formatDiskSize(this.catalogDataSizeBytes);

            // The worker sets hasThirdPartySettings when a preference file matches none of the
            // known prefixes; the hidden checkbox is revealed here on the UI thread rather than
            // from the worker.
            if (this.hasThirdPartySettings && !checkThirdPartySettings.Visible) {
                checkThirdPartySettings.Show();
            }

            if (wasCompleted) {
                this.updateCountTimer.Stop();
            }
        }
        /// <summary>
        /// Counters written by CheckSizesWorker_DoWork and read by the timer; -1 marks a category
        /// whose folder was not found, while the byte totals start at zero.
        /// </summary>
        private int cacheFilesCount = -1;
        private int logFilesCount = -1;
        private int preferencesFilesCount = -1;
        private int installedExtensionFilesCount = -1;
        private int catalogFilesCount = -1;
        private long cacheFilesSizeBytes = 0;
        private long logFilesSizeBytes = 0;
        private long preferencesFilesSizeBytes = 0;
        private long catalogDataSizeBytes = 0;
        private long installedExtensionsSizeBytes = 0;
        private bool hasThirdPartySettings = false;
        private Timer updateCountTimer = new Timer();

        /// <summary>
        /// Fills the runtime version label from the instance's cet.runtime folder, blanks the size
        /// labels so the designer's " MB" placeholder is not shown, then starts the counting worker
        /// and the polling timer together.
        /// </summary>
        private void init() {
            if (currentInstance != null) {
                labelInstalledRuntimeVersion.Text = InstalledInstance.GetVersionFromRuntimeDir(Path.Combine(currentInstance.InstallLocation, "cet.runtime"));
            }
            labelCachedDataSize.Text = labelLogFilesSize.Text = labelPreferencesSize.Text = labelInstalledExtensionsSize.Text = labelCatalogDataSize.Text = "";
            BackgroundWorker checkSizesWorker = new BackgroundWorker();
            checkSizesWorker.DoWork += this.CheckSizesWorker_DoWork;
            checkSizesWorker.RunWorkerCompleted += this.CheckSizesWorker_RunWorkerCompleted;
            checkSizesWorker.RunWorkerAsync();
            updateCountTimer.Start();
        }

        /// <summary>
        /// Uses base 1024 and picks the largest unit that reaches 1. The bytes are divided as
        /// integers first, so 1536 bytes gives kb = 1 and "1.00 KB", while 500 bytes gives kb = 0
        /// and falls through to "500 bytes".
        /// </summary>
        private string formatDiskSize(long bytes) {
            // Base 1024:
            decimal kb = (decimal)(bytes / 1024);
            decimal mb = (kb / 1024);
            decimal gb = mb / 1024;
            if (gb >= 1) {
                return gb.ToString("0.00") + " GB";
            }
            else if (mb >= 1) {
                return mb.ToString("0.00") + " MB";
            }
            else if (kb >= 1) {
                return kb.ToString("0.00") + " KB";
            }
            else {
                return bytes + " bytes";
            }
        }

        /// <summary>
        /// Lists the top-level folders of the data folder that make up cached data. Folders handled
        /// by other categories (#sub, Application, Extensions, InstalledData, Installed_* and
        /// cetCatalog) are skipped by case-insensitive name, so clearing cached data leaves them
        /// alone. Returns an empty list when the folder is missing or null.
        /// </summary>
        private List<string> getCETDataFolderDirs() {
            List<string> dirs = new List<string>();
            if (Directory.Exists(cetDataFolder)) {
                foreach (string dirPath in Directory.GetDirectories(cetDataFolder, "*", SearchOption.TopDirectoryOnly)) {
                    string name = Path.GetFileName(dirPath);
                    if (   !name.Equals("#sub", StringComparison.InvariantCultureIgnoreCase)
                        && !name.Equals("Application", StringComparison.InvariantCultureIgnoreCase)
                        && !name.Equals("cetCatalog", StringComparison.InvariantCultureIgnoreCase)
                        && !name.Equals("Extensions", StringComparison.InvariantCultureIgnoreCase)
                        && !name.Equals("InstalledData", StringComparison.InvariantCultureIgnoreCase)
                        && !name.StartsWith("Installed_", StringComparison.InvariantCultureIgnoreCase)) {
                        dirs.Add(dirPath);
                    }
                }
            }
            return dirs;
        }

        private List<string> getExtensionDirs() {
            List<string> dirs = new List<string>();

            // These folders are always listed, even if they do not exist. The callers check
            // Directory.Exists before using each one. Without a data folder there are none.
            if (!Directory.Exists(cetDataFolder)) return dirs;

            string subDir = Path.Combine(cetDataFolder, "#sub");
            dirs.Add(subDir);

            string appDir = Path.Combine(cetDataFolder, "Application");
            dirs.Add(appDir);

            string extensionsDir = Path.Combine(cetDataFolder, "extensions");
            dirs.Add(extensionsDir);

            // Installed_ folders have varying names, so they are found by prefix among the
            // existing top-level folders instead of being listed by a fixed name.
            foreach (string dir in Directory.GetDirectories(cetDataFolder)) {
                if (Path.GetFileName(dir).StartsWith("Installed_", StringComparison.InvariantCultureIgnoreCase)) {
                    dirs.Add(dir);
                }
            }

            string installedDataDir = Path.Combine(cetDataFolder, "InstalledData");
            dirs.Add(installedDataDir);

            return dirs;
        }

        /// <summary>
        /// Classifies a file by its ending; "transferlog" has no dot, so any name ending in those
        /// letters matches, e.g. "upload.transferlog". Both size counting and deletion use it, so
        /// the log category is the same in each.
        /// </summary>
        private bool isLogFile(string filePath) {
            if (filePath.EndsWith(".cmtxt", StringComparison.InvariantCultureIgnoreCase) ||
                filePath.EndsWith(".cmlog", StringComparison.InvariantCultureIgnoreCase) ||
                filePath.EndsWith("transferlog", StringComparison.InvariantCultureIgnoreCase)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the two first-started marker files in the data subfolder across a delete that
        /// clears cached data (which takes the data folder with it) but keeps installed extensions.
        /// With restore false they move to the user temp folder; with restore true they move back,
        /// recreating the data folder if it was deleted. Any other checkbox combination makes it
        /// return at once.
        /// </summary>
        private void moveExtensionStartedFilesIfNecessary(bool restore) {
            if (!Directory.Exists(cetDataFolder)) return;
            if (checkInstalledExtensions.Checked || !checkCETCachedData.Checked) {
                // No need to back up the extension started files unless we are deleting something
                return;
            }
            string dataFolder = Path.Combine(cetDataFolder, "data");
            string orgDesignerStartedFile = Path.Combine(dataFolder, "cet.designer.first-started");
            string orgRuntimeStartedFile = Path.Combine(dataFolder, "cet.runtime.first-started");
            string tempFolder = Path.GetTempPath();
            string tempDesignerStartedFile = Path.Combine(tempFolder, "cet.designer.first-started");
            string tempRuntimeStartedFile = Path.Combine(tempFolder, "cet.runtime.first-started");
            if (restore) {
                if (!Directory.Exists(dataFolder)) {
                    Directory.CreateDirectory(dataFolder);
                }
                if (File.Exists(tempDesignerStartedFile)) {
                    File.Move(tempDesignerStartedFile, orgDesignerStartedFile);
                }
                if (File.Exists(tempRuntimeStartedFile)) {
                    File.Move(tempRuntimeStartedFile, orgRuntimeStartedFile);
                }
            }
            else {
                if (File.Exists(orgDesignerStartedFile)) {
                    File.Move(orgDesignerStartedFile, tempDesignerStartedFile);
                }
                if (File.Exists(orgRuntimeStartedFile)) {
                    File.Move(orgRuntimeStartedFile, tempRuntimeStartedFile);
                }
            }
        }

        /// <summary>
        /// Matches the two marker names exactly, with case-sensitive switch comparison; in
        /// deleteSelected a top-level file with one of these names is deleted only with installed
        /// extensions, not with cached data.
        /// </summary>
        private bool isExtensionRelatedFile(string filePath) {
            string fileName = Path.GetFileName(filePath);
            switch (fileName) {
                case "cet.designer.first-started":
                case "cet.runtime.first-started":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Runs on a worker thread and only writes the counter fields; the UI timer turns them into
        /// text. Each category is counted only when its folder exists, which is what moves its
        /// count off -1.
        /// </summary>
        private void CheckSizesWorker_DoWork(object sender, DoWorkEventArgs e) {
            if (currentInstance != null) {
                // Cache/Data
                if (Directory.Exists(cetDataFolder)) {
                    cacheFilesCount = 0;
                    cacheFilesSizeBytes = 0;
                    logFilesCount = 0;
                    logFilesSizeBytes = 0;
                    // Cached data counts every file at any depth inside the cached data folders,
                    // plus top-level data folder files that are not logs; logs are counted only at
                    // the top level.
                    foreach (string dir in getCETDataFolderDirs()) {
                        foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)) {
                            cacheFilesCount++;
                            cacheFilesSizeBytes += (new FileInfo(file)).Length;
                        }
                    }
                    foreach (string file in Directory.GetFiles(cetDataFolder, "*", SearchOption.TopDirectoryOnly)) {
                        if (isLogFile(file)) {
                            logFilesCount++;
                            logFilesSizeBytes += (new FileInfo(file)).Length;
                        }
                        else {
                            cacheFilesCount++;
                            cacheFilesSizeBytes += (new FileInfo(file)).Length;
                        }
                    }
                }

                // Preferences
                if (Directory.Exists(preferencesFolder)) {
                    preferencesFilesCount = 0;
                    preferencesFilesSizeBytes = 0;
                    // Counts recursively; any file whose name does not start with cetRT,
                    // default.cet or cetSchemes marks third-party settings as present.
                    foreach (string file in Directory.GetFiles(preferencesFolder, "*", SearchOption.AllDirectories)) {
                        preferencesFilesCount++;
                        preferencesFilesSizeBytes += (new FileInfo(file)).Length;
                        string fileName = Path.GetFileName(file);
                        if (fileName.StartsWith("cetRT", StringComparison.InvariantCultureIgnoreCase) || fileName.StartsWith("default.cet", StringComparison.InvariantCultureIgnoreCase)) {
                            continue;
                        }
                        if (fileName.StartsWith("cetSchemes", StringComparison.InvariantCultureIgnoreCase)) {
                            continue;
                        }
                        hasThirdPartySettings = true;
                    }
                }

                // Several extension folders add into one total. The count leaves -1 only at the
                // first folder that exists, so the label stays blank when none exist and later
                // folders add to earlier ones rather than resetting them.
                foreach (string dir in getExtensionDirs()) {
                    // Installed Extensions
                    if (Directory.Exists(dir)) {
                        if (installedExtensionFilesCount < 0) {
                            installedExtensionFilesCount = 0;
                            installedExtensionsSizeBytes = 0;
                        }
                        foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories)) {
                            installedExtensionFilesCount++;
                            installedExtensionsSizeBytes += (new FileInfo(file)).Length;
                        }
                    }
                }

                // Catalog Data
                if (Directory.Exists(catalogFolder)) {
                    catalogFilesCount = 0;
                    catalogDataSizeBytes = 0;
                    foreach (string file in Directory.GetFiles(catalogFolder, "*", SearchOption.TopDirectoryOnly)) {
                        catalogFilesCount++;
                        catalogDataSizeBytes += (new FileInfo(file)).Length;
                    }
                    // Files directly in the catalog folder are counted above, and subfolders are
                    // counted recursively here.
                    foreach (string catalogSubFolder in Directory.GetDirectories(catalogFolder, "*", SearchOption.TopDirectoryOnly)) {
                        foreach (string file in Directory.GetFiles(catalogSubFolder, "*", SearchOption.AllDirectories)) {
                            catalogFilesCount++;
                            catalogDataSizeBytes += (new FileInfo(file)).Length;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Set on the UI thread when the size worker ends; the timer stops on the tick that sees
        /// it.
        /// </summary>
        private bool updateCountCompleted = false;

        private void CheckSizesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            this.updateCountCompleted = true;
        }

        /// <summary>
        /// Panel colours are refreshed first, even on reentrant calls. Outside a cascade, the main
        /// state is copied to all three sub-checkboxes; their handlers then call
        /// updatePreferencesMainCheckbox, which returns at once because the flag is set.
        /// </summary>
        private void checkPreferences_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();

            if (settingsInProgress) {
                // Reentrant call, ignore
                return;
            }
            try {
                settingsInProgress = true;

                foreach (CheckBox cb in subSettings) {
                    cb.Checked = checkPreferences.Checked;
                }
            }
            finally {
                settingsInProgress = false;
            }
        }

        private bool allSettingsChecked() {
            foreach (CheckBox cb in subSettings) {
                if (!cb.Checked) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes the main preferences checkbox from its sub-checkboxes. E.g. with all checked,
        /// unchecking Schemes sets the main box to false; its handler sees the flag and does not
        /// cascade, so CET Settings stays checked.
        /// </summary>
        private void updatePreferencesMainCheckbox() {
            if (settingsInProgress) {
                // Reentrant call, ignore
                return;
            }
            try {
                settingsInProgress = true;
                checkPreferences.Checked = allSettingsChecked();
            }
            finally {
                settingsInProgress = false;
            }
        }

        private void checkCETSettings_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
            updatePreferencesMainCheckbox();
        }

        private void checkSchemes_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
            updatePreferencesMainCheckbox();
        }

        private void checkThirdPartySettings_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
            updatePreferencesMainCheckbox();
        }

        /// <summary>
        /// Signals the shared status so a running delete stops at its next cancel check, then
        /// closes the form without waiting for the worker.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            if (deleteStatus != null) {
                deleteStatus.Cancel();
            }
            this.Close();
        }

        private void linkShowCachedDataFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showFolder(cetDataFolder);
        }

        private void linkShowPreferencesFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showFolder(preferencesFolder);
        }

        private void linkShowExtensionFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showFolder(cetDataFolder);
        }

        private void linkShowCatalogFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            showFolder(this.catalogFolder);
        }

        /// <summary>
        /// Opens the folder through the shell when it exists; a null, empty or missing path does
        /// nothing. The extensions link passes the whole data folder, because the extension folders
        /// sit directly inside it.
        /// </summary>
        private void showFolder(string folderPath) {
            if (!string.IsNullOrEmpty(folderPath) && Directory.Exists(folderPath)) {
                Process.Start(folderPath);
            }
        }

        private void btnDeleteSelected_Click(object sender, EventArgs e) {
            string promptMsg = "This will permanently delete all the selected files.\r\n\r\n";
            promptMsg += "Do you want to continue?";
            DialogResult result = MessageBox.Show(promptMsg, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.OK) {
                startDelete();
            }
        }
        /// <summary>
        /// Shared between the UI thread and the delete worker: the worker writes text, progress and
        /// errors and reads the cancel flag, while the UI timer and the completion handler read it.
        /// </summary>
        StatusIndicator deleteStatus = new StatusIndicator();
        BackgroundWorker deleteWorker = new BackgroundWorker();
        Timer deleteUITimer = new Timer();

        /// <summary>
        /// Marks the status started and disables Delete before the worker runs; the UI timer then
        /// polls the status until startStopDelete(false) stops it.
        /// </summary>
        private void startDelete() {
            deleteStatus.SetStarted();
            startStopDelete(true);

            deleteWorker.RunWorkerAsync(new object[] { deleteStatus });

            deleteUITimer.Start();
        }

        private void cancelDelete() {
            deleteStatus.Cancel();
            startStopDelete(false);
        }

        private void DeleteWorker_DoWork(object sender, DoWorkEventArgs e) {
            // The status arrives as the first element of the argument array passed to
            // RunWorkerAsync.
            object[] args = e.Argument as object[];
            StatusIndicator status = args[0] as StatusIndicator;

            deleteSelected(status);

        }

        private void DeleteWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // This runs on the UI thread once the worker ends. A failed delete is shown and the
            // dialog stays open. DialogResult OK is set and the dialog closed only when no cancel
            // was requested; the form runs without a modal loop, so setting DialogResult alone
            // does not close it.
            deleteStatus.SetCompleted(false);
            startStopDelete(false);
            if (e.Error != null) {
                MessageBox.Show(e.Error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!deleteStatus.CancelRequested) {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Shows the worker's current text and progress; exceptions from assigning Maximum or Value
        /// are caught, and the next tick tries again.
        /// </summary>
        private void DeleteUITimer_Tick(object sender, EventArgs e) {
            this.labelDeleting.Text = this.deleteStatus.StatusText;
            try {
                this.progressDeleting.Maximum = deleteStatus.MaxProgress;
                this.progressDeleting.Value = deleteStatus.CurrentProgress;
            }
            catch (Exception) {
            }

        }

        /// <summary>
        /// On stop, Delete is enabled again and the progress controls hidden; the timer is started
        /// only in startDelete.
        /// </summary>
        private void startStopDelete(bool start) {
            this.btnDeleteSelected.Enabled = !start;
            this.labelDeleting.Visible = start;
            this.progressDeleting.Visible = start;
            if (!start) {
                deleteUITimer.Stop();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It closes related processes, collects file and folder paths
        /// per checked category, deletes files before folders with cancel checks between items,
        /// restores the marker files, and writes an error log if anything failed. Failures are
        /// recorded rather than thrown, so one locked file does not stop the rest.
        /// </summary>
        private void deleteSelected(StatusIndicator status) {

            status.SetText("Closing any running CET or related processes...");
            InstallHelperMachine machine = new InstallHelperMachine(new InstallHelperArgs() { DoKillProcesses = true, VersionIdOverride = this.VersionId });
            machine.ExecuteAll();

            status.SetText("Collecting files and folders to delete...");
            bool didClearPreferences = false;
            List<string> dirPaths = new List<string>();
            List<string> filePaths = new List<string>();

            // The folder list is built again here, so folders created since the size count are
            // included.
            if (checkCETCachedData.Checked) {
                dirPaths.AddRange(getCETDataFolderDirs());
            }
            // Top-level data folder files fall into three categories: logs follow the log
            // checkbox, the two marker files follow installed extensions, and everything else
            // follows cached data.
            if (Directory.Exists(cetDataFolder)) {
                foreach (string file in Directory.GetFiles(cetDataFolder)) {
                    if (isLogFile(file)) {
                        if (checkLogFiles.Checked) {
                            filePaths.Add(file);
                        }
                    }
                    else if (isExtensionRelatedFile(file)) {
                        if (checkInstalledExtensions.Checked) {
                            filePaths.Add(file);
                        }
                    }
                    else if (checkCETCachedData.Checked) {
                        filePaths.Add(file);
                    }
                }
            }
            // With the main box checked the whole preferences folder goes; otherwise only
            // top-level files are sorted by the same prefixes the size count uses.
            // didClearPreferences turns true for the whole folder or for cetRT/default.cet files,
            // not for schemes or third-party files alone.
            if (checkPreferences.Checked) {
                dirPaths.Add(preferencesFolder);
                didClearPreferences = true;
            }
            else {
                if (Directory.Exists(preferencesFolder)) {
                    foreach (string file in Directory.GetFiles(preferencesFolder)) {
                        string fileName = Path.GetFileName(file);
                        if (fileName.StartsWith("cetRT", StringComparison.InvariantCultureIgnoreCase) || fileName.StartsWith("default.cet", StringComparison.InvariantCultureIgnoreCase)) {
                            if (checkCETSettings.Checked) {
                                filePaths.Add(file);
                                didClearPreferences = true;
                            }
                        }
                        else if (fileName.StartsWith("cetSchemes", StringComparison.InvariantCultureIgnoreCase)) {
                            if (this.checkSchemes.Checked) {
                                filePaths.Add(file);
                            }
                        }
                        else if (checkThirdPartySettings.Checked) {
                            filePaths.Add(file);
                        }
                    }
                }
            }
            if (checkInstalledExtensions.Checked) {
                // Add Extensions folder
                dirPaths.AddRange(getExtensionDirs());
            }
            if (checkCatalogData.Checked) {
                // Add Catalog folder

                dirPaths.Add(catalogFolder);
            }

            // Collecting has no cancel checks of its own; this is the last point where a cancel
            // needs no marker files moved back.
            if (status.CancelRequested) {
                return;
            }

            // One progress step per collected file or folder path; e.g. 4 files and 3 folders give
            // a maximum of 7. Files found inside folders update the text but not the progress.
            status.MaxProgress = filePaths.Count + dirPaths.Count;

            // Both first-started files are moved out to the temp folder before anything is
            // deleted, and moved back once the folders are gone or the delete is cancelled. This
            // keeps them when cached data is cleared but installed extensions are kept.
            moveExtensionStartedFilesIfNecessary(false);

            // Delete files
            foreach (string filePath in filePaths) {
                if (status.CancelRequested) {
                    moveExtensionStartedFilesIfNecessary(true);
                    return;
                }
                // For display only, the first cetDataFolder.Length characters are dropped; e.g.
                // data folder "C:\W" and file "C:\W\a.cmlog" show as "\a.cmlog".
                string relFilePath = filePath;
                if (filePath.Length > cetDataFolder.Length) {
                    relFilePath = filePath.Substring(cetDataFolder.Length);
                }
                status.SetText("Deleting file: " + relFilePath);
                status.CurrentProgress++;
                try {
                    File.Delete(filePath);
                }
                catch (Exception ex) {
                    addError(ex, filePath, status);
                }
            }

            // Delete folders
            foreach (string dirPath in dirPaths) {
                // Paths such as the fixed extension folders may not exist; they are skipped before
                // the cancel check and without a progress step.
                if (!Directory.Exists(dirPath)) {
                    continue;
                }
                if (status.CancelRequested) {
                    moveExtensionStartedFilesIfNecessary(true);
                    return;
                }
                string relPath = dirPath;
                if (dirPath.Length > cetDataFolder.Length) {
                    relPath = dirPath.Substring(cetDataFolder.Length);
                }
                status.SetText("Deleting folder: " + relPath);
                status.CurrentProgress++;

                // Each subfolder is emptied file by file, so every file gets its own status line
                // and its own error entry, before the subfolder is removed recursively.
                foreach (string subDir in Directory.GetDirectories(dirPath)) {
                    foreach (string file in Directory.GetFiles(subDir, "*", SearchOption.AllDirectories)) {
                        if (status.CancelRequested) {
                            moveExtensionStartedFilesIfNecessary(true);
                            return;
                        }
                        string relFilePath = file;
                        if (file.Length > cetDataFolder.Length) {
                            relFilePath = file.Substring(cetDataFolder.Length);
                        }
                        status.SetText("Deleting file: " + relFilePath);
                        try {
                            File.Delete(file);
                        }
                        catch (Exception ex) {
                            addError(ex, file, status);
                        }
                    }
                    try {
                        Directory.Delete(subDir, true);
                    }
                    catch (Exception ex) {
                        addError(ex, subDir, status);
                    }
                }
                // Then remaining files at any depth, which covers top-level files and anything
                // left in subfolders that failed to delete, before the folder itself is removed.
                foreach (string file in Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories)) {
                    if (status.CancelRequested) {
                        moveExtensionStartedFilesIfNecessary(true);
                        return;
                    }
                    string relFilePath = file;
                    if (file.Length > cetDataFolder.Length) {
                        relFilePath = file.Substring(cetDataFolder.Length);
                    }
                    status.SetText("Deleting file: " + relFilePath);
                    try {
                        File.Delete(file);
                    }
                    catch (Exception ex) {
                        addError(ex, file, status);
                    }
                }
                try {
                    Directory.Delete(dirPath, true);
                }
                catch (Exception ex) {
                    addError(ex, dirPath, status);
                }
            }

            // Reached only without a cancel; each cancel path above restores the marker files
            // itself before returning.
            moveExtensionStartedFilesIfNecessary(true);

            if (status.HasErrors) {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("******************************************");
                sb.AppendLine(" CET Cleanup log ");
                sb.AppendLine("******************************************");
                sb.AppendLine("Not all files or folders were deleted. They might be in use by another program.");
                sb.AppendLine("This can be resolved by restarting the machine and then deleting them manually.");
                sb.AppendLine();
                sb.AppendLine("Errors:");
                // Messages are de-duplicated ignoring case, since one path can fail twice, e.g. a
                // locked file tried in the subfolder loop and again by the recursive file loop
                // after its subfolder could not be removed.
                CaseIgnoringStringSet errorFilePaths = new CaseIgnoringStringSet();
                foreach (string errorFile in status.OperationResult.Errors.CopyToArray()) {
                    errorFilePaths.AddIfNew(errorFile);
                }
                foreach (string errorFile in errorFilePaths) {
                    sb.AppendLine(errorFile);
                }
                // The log is written to a temp file and opened with its associated program through
                // the shell.
                string filePath = RobustFile.GetCETOpTempFilePath("CET clear file log", ".txt");
                RobustFile.WriteAllText(filePath, sb.ToString());
                Process.Start(filePath);
            }

            // The property is only ever set to true here, so a run that clears no preferences
            // leaves an earlier true in place.
            if (didClearPreferences) {
                this.DidClearPreferences = true;
            }
        }

        /// <summary>
        /// Prefixes the path unless the exception message already contains it, so each logged line
        /// names what failed.
        /// </summary>
        private void addError(Exception ex, string fileOrFolderPath, StatusIndicator status) {
            string msg = ex.Message;
            if (!msg.Contains(fileOrFolderPath)) {
                msg = "Could not delete '" + fileOrFolderPath + "': " + msg;
            }
            status.AddError(msg);
        }

        public bool DidClearPreferences { get; private set; }

        /// <summary>
        /// Checking installed extensions also checks cached data, which fires that checkbox's
        /// handler, and turns the revert warning dark red. Unchecking leaves cached data as it is
        /// and restores the dark blue text.
        /// </summary>
        private void checkInstalledExtensions_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
            if (checkInstalledExtensions.Checked) {
                labelInstalledRuntimeVersion.ForeColor = labelDeletingThisWillRevert.ForeColor = Color.DarkRed;
                checkCETCachedData.Checked = true;
            }
            else {
                labelInstalledRuntimeVersion.BackColor = labelDeletingThisWillRevert.BackColor = Color.Transparent;
                labelInstalledRuntimeVersion.ForeColor = labelDeletingThisWillRevert.ForeColor = Color.DarkBlue;
            }
        }

        private void checkCETCachedData_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
        }

        private void checkLogFiles_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
        }

        private void checkCatalogData_CheckedChanged(object sender, EventArgs e) {
            checkedChanged();
        }

        /// <summary>
        /// Refreshes all five panel highlights from their checkboxes; every checkbox handler calls
        /// it, so the colours do not depend on which box changed.
        /// </summary>
        private void checkedChanged() {
            setBackgroundColorFromChecked(panelCachedData, checkCETCachedData);
            setBackgroundColorFromChecked(panelInstalledExtensions, checkInstalledExtensions);
            setBackgroundColorFromChecked(panelLogFiles, checkLogFiles);
            setBackgroundColorFromChecked(panelPreferences, checkPreferences);
            setBackgroundColorFromChecked(panelCatalogData, checkCatalogData);
        }

        /// <summary>
        /// A selected category's panel turns white; an unselected one becomes transparent over the
        /// form background.
        /// </summary>
        private void setBackgroundColorFromChecked(Panel panel, CheckBox checkbox) {
            if (checkbox.Checked) {
                panel.BackColor = Color.White;
            }
            else {
                panel.BackColor = Color.Transparent;
            }
        }
    }
}
