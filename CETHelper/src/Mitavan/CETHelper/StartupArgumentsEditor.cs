/*
 * Edits the startup arguments of one installed instance, keeping two separate sets: one for the
 * current user and one for all users on the machine. Both sets are loaded from disk when the form
 * is built, and the scope radio buttons choose which set the text boxes are bound to.
 * updateUIFromData rebinds every box, updates the move-button visibility and re-runs validation.
 * Changes in the folder boxes re-validate and update the buttons. OK writes both sets, deleting
 * the file of any set that has no change from its defaults. The move and copy buttons relocate
 * existing content from the default folders into the entered folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Mitavan.CETLauncher;
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using Microsoft.VisualBasic.FileIO;

namespace Mitavan.CETHelper
{
    public partial class StartupArgumentsEditor : CETBaseForm
    {
        /// <summary>
        /// Always the same object as one of the two sets below, so edits made through the bound
        /// boxes go straight into that set and survive a scope switch.
        /// </summary>
        public CETStartupArguments CurrentStartupArguments { get; private set; }
        /// <summary>
        /// The per-user set. It is replaced by a fresh CETStartupArguments for the instance when
        /// LoadFromDisk returns null.
        /// </summary>
        private CETStartupArguments startupArgumentsCurrentUser = null;
        /// <summary>
        /// The machine-wide set, loaded with the all-users flag set to true.
        /// </summary>
        private CETStartupArguments startupArgumentsAllUsers = null;

        public InstalledInstance InstanceData { get; private set; }


        /// <summary>
        /// InstanceData is assigned before updateUIFromData, which needs its VersionID for the
        /// default CET Data folder and the version-folder check.
        /// </summary>
        public StartupArgumentsEditor(InstalledInstance instanceData)
            : base()
        {
            this.InstanceData = instanceData;
            InitializeComponent();

            // The second argument of LoadFromDisk selects the scope: false loads the current-user
            // set and true loads the all-users set.
            startupArgumentsCurrentUser = CETStartupArguments.LoadFromDisk(instanceData, false) ?? new CETStartupArguments(instanceData);
            startupArgumentsAllUsers = CETStartupArguments.LoadFromDisk(instanceData, true) ?? new CETStartupArguments(instanceData);

            // Starts on the current-user set, matching the Current User radio button that the
            // designer checks.
            this.CurrentStartupArguments = startupArgumentsCurrentUser;

            updateUIFromData();

            // These handlers are attached only after the first fill. updateUIFromData already runs
            // validation and the visibility updates itself, so the initial binding does not need
            // them.
            textCETDataFolder.TextChanged += TextCETDataFolder_TextChanged;
            textCETDataFolder.TextChangedAfterBrowse += TextCETDataFolder_TextChangedAfterBrowse;
            textCETDocumentsFolder.TextChanged += TextCETDocumentsFolder_TextChanged;
            textPreInstalledRoot.TextChanged += TextPreInstalledRoot_TextChanged;
            textPreInstalledCatalogues.TextChanged += TextPreInstalledCatalogues_TextChanged;


        }

        /// <summary>
        /// For each box, the default value, property name and bound object are all set before
        /// Refresh, so the box redraws against the set that is current now. Rebinding after a scope
        /// switch or reset goes through here.
        /// </summary>
        private void updateUIFromData()
        {
            textExecCodeFile.DefaultValue = "$CM_HOME/cet/runtime/boot/boot.cm";
            textExecCodeFile.DataBoundPropertyName = "ExecCodeFile";
            textExecCodeFile.DataBoundObject = this.CurrentStartupArguments;
            textExecCodeFile.Refresh();

            textLaunchExtension.DefaultValue = "cet.designer";
            textLaunchExtension.DataBoundPropertyName = "LaunchExtension";
            textLaunchExtension.DataBoundObject = this.CurrentStartupArguments;
            textLaunchExtension.Refresh();

            // The Documents default is the user's Personal folder plus "CET Documents". Only the
            // two redirect boxes set NullIfDefault.
            textCETDocumentsFolder.DefaultValue = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CET Documents");
            textCETDocumentsFolder.NullIfDefault = true;
            textCETDocumentsFolder.DataBoundPropertyName = "RedirectCETDocumentsFolder";
            textCETDocumentsFolder.DataBoundObject = this.CurrentStartupArguments;
            textCETDocumentsFolder.Refresh();

            // The Data default is LocalApplicationData\CET Data\<VersionID>, the same folder that
            // the pre-installed move buttons read from.
            textCETDataFolder.DefaultValue = defaultAppDataFolder();
            textCETDataFolder.NullIfDefault = true;
            textCETDataFolder.DataBoundPropertyName = "RedirectWriteFolder";
            textCETDataFolder.DataBoundObject = this.CurrentStartupArguments;
            textCETDataFolder.Refresh();

            // A null default means the visibility checks compare against "" here, so any non-empty
            // text counts as changed.
            textPreInstalledRoot.DefaultValue = null;
            textPreInstalledRoot.DataBoundPropertyName = "PreInstalledRootFolder";
            textPreInstalledRoot.DataBoundObject = this.CurrentStartupArguments;
            textPreInstalledRoot.Refresh();

            textPreInstalledCatalogues.DefaultValue = null;
            textPreInstalledCatalogues.DataBoundPropertyName = "PreInstalledCataloguesFolder";
            textPreInstalledCatalogues.DataBoundObject = this.CurrentStartupArguments;
            textPreInstalledCatalogues.Refresh();

            // Visibility is updated before validation. Validation only sets labels, colours and
            // Save, so the two steps do not interfere with each other.
            updatePreInstalledButtonsVisibility();
            updateCETFolderButtonsVisibility();

            validateFolders();
        }

        /// <summary>
        /// Each folder check only disables Save, so Save is enabled first and stays disabled while
        /// any field has an error.
        /// </summary>
        private void validateFolders()
        {
            btnSave.Enabled = true;
            validateCETDocumentsFolder();
            validateCETDataFolder();
            validatePreInstalledRootFolder();
            validatePreInstalledCataloguesFolder();
        }

        /// <summary>
        /// Network drives pass without a warning here, and an empty path is rejected.
        /// </summary>
        private void validateCETDocumentsFolder()
        {
            validateFolder(textCETDocumentsFolder, labelCETDocumentsError, btnSave, false, false);
        }

        private void validatePreInstalledRootFolder()
        {
            // An empty path is allowed here. A network drive shows a warning but does not block
            // Save.
            validateFolder(textPreInstalledRoot, labelPreInstalledExtensionsError, btnSave, true, true);
        }

        private void validatePreInstalledCataloguesFolder()
        {
            validateFolder(textPreInstalledCatalogues, labelPreInstalledCataloguesError, btnSave, true, true);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Do nothing, discard all changes
            this.Close();
        }

        /// <summary>
        /// Both scopes are written, not only the one on screen. For example, if only the all-users
        /// set was edited, that set is saved, and any existing current-user file is deleted because
        /// its set still equals the defaults.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach (var sa in new CETStartupArguments[] { startupArgumentsCurrentUser, startupArgumentsAllUsers })
            {
                // The scope is chosen by reference equality with the all-users field, not by the
                // radio buttons.
                bool allUsers = (sa == startupArgumentsAllUsers);

                if (sa.CheckIfAnyChangeFromDefaultValues())
                {
                    sa.SaveToDisk(InstanceData.VersionID, allUsers);
                }
                else
                {
                    // No custom values, ensure configuration file is deleted
                    string filePath = CETStartupArguments.GetStartupArgumentsFilePath(InstanceData.VersionID, allUsers);
                    if (System.IO.File.Exists(filePath))
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(filePath);
                }
            }
            // DialogResult is set before Close so the caller receives OK. Cancel gets its result
            // from the designer's btnClose setting.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Adds an Allow rule for the Everyone SID on the folder. ContainerInherit and
        /// ObjectInherit with NoPropagateInherit mean only the folder's direct subfolders and files
        /// inherit the rule, not deeper levels. Exceptions from reading or writing the ACL are not
        /// caught here. The result is false when the folder was never made, e.g. after a cancelled
        /// move, and true otherwise.
        /// </summary>
        private bool grantAccessToAll(string dirPath, FileSystemRights accessRights)
        {
            System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(dirPath);
            if (!dInfo.Exists)
                return false;
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                accessRights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);

            return true;
        }


        /// <summary>
        /// Only the set on screen is reset, by copying from a CETStartupArguments built without an
        /// instance. The other scope keeps its values until it is reset too.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            CurrentStartupArguments.CopySettingsFrom(new CETStartupArguments(), false);
            updateUIFromData();
        }





        private void textExecCodeFile_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.ExecCodeFile = textExecCodeFile.Text;
        }

        private void textLaunchExtension_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.LaunchExtension = textLaunchExtension.Text;
        }

        private void textCETDocumentsFolder_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.RedirectCETDocumentsFolder = textCETDocumentsFolder.Text;
        }

        private void textCETDataFolder_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.RedirectWriteFolder = textCETDataFolder.Text;
        }

        private void textPreInstalledRoot_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.PreInstalledRootFolder = textPreInstalledRoot.Text;
        }

        private void textPreInstalledCatalogues_TextChanged(object sender, EventArgs e)
        {
            CurrentStartupArguments.PreInstalledCataloguesFolder = textPreInstalledCatalogues.Text;
        }

        private void checkAllUsers_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A new one-item menu is built on every click. It is shown at point (0, Height) in button
        /// coordinates, turned into screen coordinates, which is just below the button's
        /// bottom-left corner.
        /// </summary>
        private void btnLoadFromTemplate_Click(object sender, EventArgs e)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem itemAppStream = new ToolStripMenuItem("AppStream");
            itemAppStream.Click += MenuItemTemplateAppStream_Click;
            menu.Items.Add(itemAppStream);

            // Show the menu
            menu.Show(btnLoadFromTemplate.PointToScreen(new Point(0, btnLoadFromTemplate.Height)));
        }

        private void MenuItemTemplateAppStream_Click(object sender, EventArgs e)
        {
            // Checking All Users first raises radioScopeAllUsers_CheckedChanged, which points
            // CurrentStartupArguments at the all-users set, so the template is applied there. If
            // the button was already checked, no event fires, but the all-users set is already
            // current.
            radioScopeAllUsers.Checked = true;
            // The write folder and the pre-installed root both end in VersionID, so the Data path
            // meets the version-folder rule in validateCETDataFolder.
            CETStartupArguments sa =
                new CETStartupArguments()
                {
                    RedirectCETDocumentsFolder = @"%UserProfile%\My Files\Home Folder\CET Documents",
                    RedirectWriteFolder = @"%UserProfile%\My Files\Temporary Files\CET Data\" + InstanceData.VersionID,
                    PreInstalledRootFolder = @"c:\Shared CET Data\PreInstalled\" + InstanceData.VersionID,
                    PreInstalledCataloguesFolder = @"c:\Shared CET Data\PreInstalled\cetCatalog"
                };
            // Only the four folder settings in the template are given values here.
            CurrentStartupArguments.CopySettingsFrom(sa, false);

            updateUIFromData();
        }

        /// <summary>
        /// One checkbox switches both pre-installed buttons between move and copy, for the label
        /// and for the action taken when the button is clicked.
        /// </summary>
        private void checkPreInstalledCopy_CheckedChanged(object sender, EventArgs e)
        {
            setMoveButtonText(btnMoveExtensionsFromCurrent, checkPreInstalledCopy.Checked);
            setMoveButtonText(btnMoveCatalogsFromCurrent, checkPreInstalledCopy.Checked);
        }

        private void setMoveButtonText(Button btn, bool copy)
        {
            if (copy)
                btn.Text = "Copy From Current";
            else
                btn.Text = "Move From Current";
        }


        /// <summary>
        /// A button is shown only when its box differs from the default and the default CET Data
        /// folder holds matching subfolders. For example, a root of "D:\Pre" plus an existing
        /// "data" subfolder shows the extensions button.
        /// </summary>
        private void updatePreInstalledButtonsVisibility()
        {
            bool showMoveExtButton = (textPreInstalledRoot.Text != (textPreInstalledRoot.DefaultValue ?? "")) && getExistingExtensionFoldersToMove().Count > 0;
            bool showMoveCatButton = (textPreInstalledCatalogues.Text != (textPreInstalledCatalogues.DefaultValue ?? "")) && getExistingCatalogueFoldersToMove().Count > 0;

            btnMoveExtensionsFromCurrent.Visible = showMoveExtButton;
            btnMoveCatalogsFromCurrent.Visible = showMoveCatButton;
            checkPreInstalledCopy.Visible = showMoveExtButton || showMoveCatButton;
        }
        /// <summary>
        /// Both CET folder buttons share one Copy checkbox, which is visible when either button is.
        /// </summary>
        private void updateCETFolderButtonsVisibility()
        {
            bool showMoveCETDataButton = hasFilesToMove(textCETDataFolder);
            bool showMoveCETDocumentsButton = hasFilesToMove(textCETDocumentsFolder);
            btnMoveCETDataFromCurrent.Visible = showMoveCETDataButton;
            btnMoveCETDocumentsFromCurrent.Visible = showMoveCETDocumentsButton;
            checkCETDataCopyFromCurrent.Visible = showMoveCETDataButton | showMoveCETDocumentsButton;
        }

        /// <summary>
        /// The Documents and Data buttons both read the same checkbox, checkCETDataCopyFromCurrent.
        /// </summary>
        private void btnMoveCETDocumentsFromCurrent_Click(object sender, EventArgs e)
        {
            moveOrCopyFiles(textCETDocumentsFolder, checkCETDataCopyFromCurrent.Checked);
        }

        private void btnMoveCETDataFromCurrent_Click(object sender, EventArgs e)
        {
            moveOrCopyFiles(textCETDataFolder, checkCETDataCopyFromCurrent.Checked);
        }

        /// <summary>
        /// The default folder is the source. The result is true only when the text differs from the
        /// default and the default folder exists and holds at least one file or subfolder. The
        /// target folder is not looked at.
        /// </summary>
        private bool hasFilesToMove(Controls.SettingsEditorTextBox textBox)
        {
            if (textBox.Text == (textBox.DefaultValue ?? ""))
                return false;

            string sourceFolderPath = textBox.DefaultValue;
            if (!string.IsNullOrEmpty(sourceFolderPath) && System.IO.Directory.Exists(sourceFolderPath))
            {
                return System.IO.Directory.GetFiles(sourceFolderPath).Length > 0
                    || System.IO.Directory.GetDirectories(sourceFolderPath).Length > 0;
            }

            return false;
        }

        /// <summary>
        /// AllDialogs shows the shell progress and conflict dialogs. DoNothing makes a cancelled
        /// transfer return quietly instead of throwing.
        /// </summary>
        private bool moveOrCopyFiles(Controls.SettingsEditorTextBox textBox, bool copy)
        {
            if (textBox.Text == (textBox.DefaultValue ?? ""))
                return false;

            // Environment variables in the entered text are expanded, as the launcher does. The
            // whole default folder becomes the target folder itself.
            string sourceFolderPath = textBox.DefaultValue;
            string targetFolderPath = Environment.ExpandEnvironmentVariables(textBox.Text);
            if (!string.IsNullOrEmpty(sourceFolderPath) && System.IO.Directory.Exists(sourceFolderPath))
            {
                if (copy)
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceFolderPath, targetFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                else
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(sourceFolderPath, targetFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);

                // After a move the default folder no longer exists, so hasFilesToMove hides the
                // button. After a copy the source remains and the button stays visible.
                updateCETFolderButtonsVisibility();
                return true;
            }

            return false;
        }


        /// <summary>
        /// For example, the result is ...\AppData\Local\CET Data\&lt;VersionID&gt;.
        /// </summary>
        private string defaultAppDataFolder()
        {
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CET Data", this.InstanceData.VersionID);
        }

        /// <summary>
        /// The patterns are matched directly under the default CET Data folder. "Installed*"
        /// matches every subfolder whose name starts with Installed.
        /// </summary>
        private List<string> getExistingExtensionFoldersToMove()
        {
            List<string> extensionFolderNames = new List<string>();
            extensionFolderNames.Add("#sub");
            extensionFolderNames.Add("data");
            extensionFolderNames.Add("Installed*");
            extensionFolderNames.Add("res");

            return getExistingFoldersToMove(extensionFolderNames);
        }

        /// <summary>
        /// The catalogue source is also looked up inside the default CET Data folder, and it
        /// matches at most one folder named cetCatalog.
        /// </summary>
        private List<string> getExistingCatalogueFoldersToMove()
        {
            List<string> catalogueFolderNames = new List<string>();
            catalogueFolderNames.Add("cetCatalog");

            return getExistingFoldersToMove(catalogueFolderNames);
        }

        /// <summary>
        /// Each pattern is used as a GetDirectories search pattern at the top level only, and
        /// results are added in pattern order. If the default folder is missing, the list is empty
        /// and the pre-installed buttons stay hidden.
        /// </summary>
        private List<string> getExistingFoldersToMove(List<string> wildcards)
        {
            List<string> existingFoldersToMove = new List<string>();

            string currentAppDataFolder = defaultAppDataFolder();

            if (System.IO.Directory.Exists(currentAppDataFolder))
            {
                foreach (string wildcardFolderName in wildcards)
                {
                    foreach (string sourceFolderPath in System.IO.Directory.GetDirectories(currentAppDataFolder, wildcardFolderName))
                    {
                        existingFoldersToMove.Add(sourceFolderPath);
                    }
                }
            }
            return existingFoldersToMove;
        }

        /// <summary>
        /// This runs on every text change. Validation runs first, then the move buttons follow the
        /// new text.
        /// </summary>
        private void TextCETDocumentsFolder_TextChanged(object sender, EventArgs e)
        {
            validateFolders();
            updateCETFolderButtonsVisibility();
        }

        private void TextCETDataFolder_TextChanged(object sender, EventArgs e)
        {
            validateFolders();
            updateCETFolderButtonsVisibility();
        }

        /// <summary>
        /// Runs only after a folder is picked by browsing. It turns slashes into backslashes, drops
        /// a trailing backslash and appends the version folder. For example, "D:/Data/" becomes
        /// "D:\Data\&lt;VersionID&gt;". Setting Text raises TextChanged, which re-validates.
        /// </summary>
        private void TextCETDataFolder_TextChangedAfterBrowse(object sender, EventArgs e)
        {
            string folderPath = (this.textCETDataFolder.Text ?? "").Replace('/', '\\').TrimEnd('\\');
            if (InstanceData != null)
            {
                string versionID = InstanceData.VersionID;

                if (!folderPath.EndsWith("\\" + versionID))
                {
                    // Append version subfolder to path
                    folderPath += "\\" + versionID;

                    this.textCETDataFolder.Text = folderPath;
                }
            }
        }

        /// <summary>
        /// validateFolder runs first and sets the label and colour. The checks below can only add
        /// errors afterwards, so reversing this order would let validateFolder clear them.
        /// </summary>
        private void validateCETDataFolder()
        {
            // An empty Data path is rejected, and a network drive gets a warning.
            validateFolder(this.textCETDataFolder, this.labelCETDataFolderError, this.btnSave, true, false);

            bool error = false;
            bool foundProblem = false;
            // Unlike the browse handler, this does not trim a trailing backslash, so
            // "D:\Data\<VersionID>\" fails the version check.
            string folderPath = (this.textCETDataFolder.Text ?? "").Replace('/', '\\');
            // The limit is measured on the raw text after slash replacement, before any
            // environment variables are expanded.
            if (folderPath.Length > CETStartupArguments.WRITE_FOLDER_PATH_MAX_LENGTH)
            {
                this.labelCETDataFolderError.Text = "Path to CET Data-folder can be max " + CETStartupArguments.WRITE_FOLDER_PATH_MAX_LENGTH + " characters long.";
                error = true;
                foundProblem = true;
            }

            if (InstanceData != null)
            {
                string versionID = InstanceData.VersionID;

                // When both checks fail, the version message replaces the length message because
                // it is written later. The comparison is case-sensitive.
                if (!folderPath.EndsWith("\\" + versionID))
                {
                    error = true;
                    foundProblem = true;

                    this.labelCETDataFolderError.Text = "Folder name must be same as version id: '" + versionID + "'";
                }
            }
            if (foundProblem)
            {
                this.textCETDataFolder.SetForeColor(Color.Red);
                this.labelCETDataFolderError.Visible = true;
            }
            if (error)
                this.btnSave.Enabled = false;

        }

        /// <summary>
        /// A network drive sets only foundProblem. The warning is shown but Save is not disabled. An
        /// empty path passes only when allowEmpty is set; otherwise it fails in the FileInfo step
        /// and counts as invalid.
        /// </summary>
        private static void validateFolder(Controls.SettingsEditorTextBox textBox, Label errorLabel, Button saveButton, bool errorIfNetworkDrive, bool allowEmpty)
        {
            Boolean error = false;
            Boolean foundProblem = false;
            // Forward slashes are accepted by turning them into backslashes before the checks.
            string folderPath = (textBox.Text ?? "").Replace('/', '\\');
            if (string.IsNullOrEmpty(folderPath) && allowEmpty)
            {
            }
            else
            {
                try
                {
                    string rootPath = System.IO.Path.GetPathRoot(folderPath); 	// "C:\"  
                    // The FileInfo constructor throws on an empty path or invalid characters, and
                    // the catch below reports that as an invalid path.
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(folderPath);
                    if (fileInfo != null)
                    {
                        System.IO.DriveInfo di = new System.IO.DriveInfo(fileInfo.Directory.Root.FullName);

                        // For example, an unmapped drive letter gives NoRootDirectory and blocks
                        // Save, while a mapped share gives Network.
                        switch (di.DriveType)
                        {
                            case System.IO.DriveType.Unknown:
                            case System.IO.DriveType.NoRootDirectory:
                                errorLabel.Text = "Not a valid folder path.";
                                foundProblem = true;
                                error = true;
                                break;
                            case System.IO.DriveType.Network:
                                if (errorIfNetworkDrive)
                                {
                                    errorLabel.Text = "Using a network drive will cause severe performance problems.";
                                    foundProblem = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        errorLabel.Text = "Not a valid folder path.";
                        foundProblem = true;
                        error = true;
                    }
                }
                catch (Exception)
                {
                    errorLabel.Text = "Not a valid folder path.";
                    foundProblem = true;
                    error = true;
                }
            }

            // The red colour is only ever set here, never cleared. The label's visibility is
            // always written, which is why validateCETDataFolder must run this step first.
            if (foundProblem)
            {
                textBox.SetForeColor(Color.Red);
            }
            errorLabel.Visible = foundProblem;

            if (error)
                saveButton.Enabled = false;


        }

        /// <summary>
        /// The pre-installed boxes follow the same order as the CET folder boxes: validate, then
        /// update the buttons.
        /// </summary>
        private void TextPreInstalledRoot_TextChanged(object sender, EventArgs e)
        {
            validateFolders();
            updatePreInstalledButtonsVisibility();
        }

        private void TextPreInstalledCatalogues_TextChanged(object sender, EventArgs e)
        {
            validateFolders();
            updatePreInstalledButtonsVisibility();
        }

        /// <summary>
        /// If the target exists, the user is asked whether to delete it; the deleted folder goes to
        /// the Recycle Bin. Cancelling the delete dialog throws OperationCanceledException and ends
        /// the whole operation. Answering No continues into the existing folder.
        /// </summary>
        private void btnMoveExtensionsFromCurrent_Click(object sender, EventArgs e)
        {
            string targetFolderPath = Environment.ExpandEnvironmentVariables(this.textPreInstalledRoot.Text ?? "");
            if (System.IO.Directory.Exists(targetFolderPath))
            {
                string msg = "Target folder '" + targetFolderPath + "' already exists." + Environment.NewLine +
                    "It's recommended to delete it before " + (this.checkPreInstalledCopy.Checked ? "copying" : "moving") + " the new files there." + Environment.NewLine +
                    Environment.NewLine +
                    "Do you want to delete it now?";
                if (MessageBox.Show(msg, "Delete existing folder?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    try
                    {
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(targetFolderPath, UIOption.AllDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
                    }
                    catch (OperationCanceledException)
                    {
                        return;

                    }

                }
            }
            foreach (string sourceFolderPath in getExistingExtensionFoldersToMove())
            {

                // Each source keeps its folder name under the target. For example, ...\CET
                // Data\<VersionID>\Installed1 goes to <target>\Installed1.
                string fullTargetFolderPath = System.IO.Path.Combine(targetFolderPath, System.IO.Path.GetFileName(sourceFolderPath));
                if (this.checkPreInstalledCopy.Checked)
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceFolderPath, fullTargetFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                else
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(sourceFolderPath, fullTargetFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);
            }



            // Ensure it's readable and executable by all
            grantAccessToAll(targetFolderPath, FileSystemRights.ReadAndExecute);

            // After a move the source subfolders are gone, so the button and the Copy checkbox
            // hide.
            updatePreInstalledButtonsVisibility();

        }

        /// <summary>
        /// Unlike extensions, the cetCatalog folder itself becomes the target folder rather than a
        /// subfolder of it, and there is no prompt about an existing target.
        /// </summary>
        private void btnMoveCatalogsFromCurrent_Click(object sender, EventArgs e)
        {
            string targetCatalogueFolderPath = Environment.ExpandEnvironmentVariables(this.textPreInstalledCatalogues.Text ?? "");
            foreach (string sourceFolderPath in getExistingCatalogueFoldersToMove())
            {

                if (this.checkPreInstalledCopy.Checked)
                    Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceFolderPath, targetCatalogueFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);
                else
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(sourceFolderPath, targetCatalogueFolderPath, UIOption.AllDialogs, UICancelOption.DoNothing);
            }


            // Ensure it's readable and executable by all
            grantAccessToAll(targetCatalogueFolderPath, FileSystemRights.ReadAndExecute);

            updatePreInstalledButtonsVisibility();
        }

        private void radioScopeCurrentUser_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A RadioButton raises CheckedChanged when it is unchecked as well as when it is checked,
        /// so this handler covers both scope directions. Switching only rebinds the boxes, so
        /// unsaved edits stay in each set object.
        /// </summary>
        private void radioScopeAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            bool isAllUsers = this.radioScopeAllUsers.Checked;
            if (isAllUsers)
                CurrentStartupArguments = this.startupArgumentsAllUsers;
            else
                CurrentStartupArguments = this.startupArgumentsCurrentUser;

            updateUIFromData();
        }

        /// <summary>
        /// One checkbox sets the labels of both the Documents and the Data buttons.
        /// </summary>
        private void checkCETDataCopyFromCurrent_CheckedChanged(object sender, EventArgs e)
        {
            setMoveButtonText(btnMoveCETDocumentsFromCurrent, checkCETDataCopyFromCurrent.Checked);
            setMoveButtonText(btnMoveCETDataFromCurrent, checkCETDataCopyFromCurrent.Checked);
        }
    }
}
