/*
 * End-to-end tests for the helper executable. Each test prepares registered instances and folders
 * under the user's LocalApplicationData and Personal folders through TestEnv, then runs the
 * helper's Main with chosen arguments, either in this process through RunHelper or as a separate
 * mono process. Any window the helper opens is driven by a callback that reaches private fields
 * and handlers by reflection. Results are checked on the file system, on values read from the
 * windows, or on exact lines in the stub call log, which records commands the helper starts
 * outside the process. Tests share the real user folders, so most use a freshly registered version
 * id or delete what they made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CETHelper.ApplicationLogic;
using Mitavan.CETHelper;
using Mitavan.CETHelper.ApplicationLogic.Data;
using Mitavan.CETLauncher.ApplicationLogic;
using Xunit;

namespace Mitavan.Tests
{
    public class HelperJobsTests
    {
        /// <summary>
        /// The tests lay out data under "CET Data" below this folder and under "CET Documents"
        /// below Personal, which are where the helper looks.
        /// </summary>
        static readonly string AppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        static readonly string Personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Every window the helper opens during the run is passed to onForm; a null handler makes
        /// any window fail the test, so passing null asserts that the run stays headless.
        /// </summary>
        static void RunHelper(Action<Form> onForm, params string[] args)
        {
            TestEnv.RunMainWithForms(typeof(CETHelperForm).Assembly, args, onForm ?? (form => Assert.Fail("unexpected window " + form)));
        }

        /// <summary>
        /// Answers a message box with OK; returns false for any other window.
        /// </summary>
        static bool AnswerMessageBox(Form form)
        {
            // The message box is recognised only by its type name; any other window is left to the
            // caller.
            if (form.GetType().Name != "MessageBoxForm")
                return false;
            // Setting DialogResult on a modal form closes it, so the helper's call returns OK.
            form.DialogResult = DialogResult.OK;
            return true;
        }

        static bool WaitForStubCall(string call)
        {
            // The stub call log is polled until it holds this exact line, so argument order and
            // letter case must match what the helper runs; the caller asserts the result to fail
            // on a timeout.
            return TestEnv.WaitUntil(() => File.Exists(TestEnv.StubCallLog) && File.ReadAllLines(TestEnv.StubCallLog).Contains(call));
        }

        [Fact]
        public void CleanUpUserFilesDeletesTheVersionsAppDataAndPreferences()
        {
            string versionId, guid;
            TestEnv.RegisterInstance(out versionId, out guid);
            string appData = Path.Combine(AppData, "CET Data", versionId);
            string preferences = Path.Combine(Personal, "CET Documents", "Preferences", versionId);
            TestEnv.Write(appData, "cetCatalog/catalog.dat");
            TestEnv.Write(appData, "cache/file.txt");
            TestEnv.Write(preferences, "cetRT.xml");

            // The nested files check that whole folder trees go, not just files at the top level.
            RunHelper(null, "/cleanUpUserFiles", "/versionId=" + versionId);

            Assert.False(Directory.Exists(appData));
            Assert.False(Directory.Exists(preferences));
        }

        [Fact]
        public void TheCatalogueServerResetCopyResetsItsDataButKeepsTheCatalog()
        {
            string dir = TestEnv.NewDir("reset");
            string built = TestEnv.BinDir;
            // The copied helper needs its libraries beside it to run from the new folder.
            foreach (string dll in Directory.GetFiles(built, "*.dll").Concat(Directory.GetFiles(built, "*.exe")))
                File.Copy(dll, Path.Combine(dir, Path.GetFileName(dll)));
            // The helper is run under this file name with no arguments, and the assertions below
            // show it then resets the catalogue server's data.
            File.Copy(Path.Combine(built, "CETHelper.exe"), Path.Combine(dir, "CatalogueServerReset.exe"));
            string appData = Path.Combine(AppData, "CET Data", "Configura Catalogue Server");
            string preferences = Path.Combine(Personal, "CET Documents", "Preferences", "Configura Catalogue Server");
            TestEnv.Write(appData, "cetCatalog/catalog.dat");
            TestEnv.Write(appData, "cache/file.txt");
            TestEnv.Write(appData, "top.txt");
            TestEnv.Write(preferences, "cetRT.xml");

            // Zero is the expected exit code of the separate mono process.
            Assert.Equal(0, TestEnv.Run("mono", Path.Combine(dir, "CatalogueServerReset.exe")));

            Assert.Equal(new[] { Path.Combine(appData, "cetCatalog", "catalog.dat") }, Directory.GetFiles(appData, "*", SearchOption.AllDirectories));
            Assert.Equal(new[] { Path.Combine(appData, "cetCatalog") }, Directory.GetDirectories(appData));
            Assert.False(Directory.Exists(preferences));
            // The folder name is fixed rather than per version, so the test removes it to leave no
            // data for later runs.
            Directory.Delete(appData, true);
        }

        [Fact]
        public void CetLaunchStartsTheInstancesLauncherWithTheRestOfTheArguments()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            TestEnv.Write(Path.Combine(AppData, "CET Data", versionId, "data"), "cet.designer.first-started");

            // The first /versionId picks the instance; everything after /cetlaunch is handed to
            // the instance's launcher.
            RunHelper(null, "/versionId=" + versionId, "/cetlaunch", "/versionid=" + versionId, "/prop", "x");

            string log = Path.Combine(bin, "CETLaunch.log");
            // 30000 is the timeout given to WaitForFile for the launcher to write its log.
            Assert.True(TestEnv.WaitForFile(log, 30000));
            // Past the log's first line, the passed-on arguments appear in order, followed by
            // /exec.
            Assert.Equal(new[] { "/prop", "x", "/exec" }, File.ReadAllLines(log).Skip(1).Take(3));
        }

        [Fact]
        public void UninstallStopsAndDeletesTheServiceAndUninstallsThroughMsiexec()
        {
            // Run as its own process, as the uninstaller starts it: the worker ends with Application.Exit.
            string helper = Path.Combine(TestEnv.BinDir, "CETHelper.exe");
            // The GUID is passed with braces and in upper case and is expected unchanged in the
            // msiexec line.
            Assert.Equal(0, TestEnv.Run("mono", helper, "/doUninstall", "/installId={0A0A0A0A-1111-2222-3333-444444444444}"));
            Assert.True(WaitForStubCall("sc stop CETService"));
            Assert.True(WaitForStubCall("sc delete CETService"));
            Assert.True(WaitForStubCall("msiexec /uninstall {0A0A0A0A-1111-2222-3333-444444444444} /passive"));

            // The main window's uninstall button uses the instance's install GUID.
            string versionId, guid;
            TestEnv.RegisterInstance(out versionId, out guid);
            RunHelper(form => TestEnv.Field<Button>(form, "btnUninstall").PerformClick(), "/versionId=" + versionId);
            // With no /installId, the button falls back to the registered install GUID, which
            // appears lower-cased in the logged msiexec call.
            Assert.True(WaitForStubCall("msiexec /uninstall " + guid.ToLower() + " /passive"));
        }

        [Fact]
        public void SelfInstallReplacesEachHelperUnderProgramFilesKeepingABackup()
        {
            string programFiles = TestEnv.NewDir("pf");
            string helper = TestEnv.Write(Path.Combine(programFiles, "Configura CET Designer", "CET 1", "bin"), "CETHelper.exe", "old helper");
            // Redirecting ProgramFiles to a new folder keeps the self-install away from real
            // installs; the finally block clears the variable again.
            Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
            try
            {
                // Each self-install run shows one message box; any other window fails the
                // assertion.
                RunHelper(form => Assert.True(AnswerMessageBox(form)), "/selfinstall");
                // A second run keeps the backup of the original helper.
                RunHelper(form => Assert.True(AnswerMessageBox(form)), "/selfinstall");
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramFiles", null);
            }
            string self = Path.Combine(TestEnv.BinDir, "CETHelper.exe");
            // The helper under the redirected folder now holds the bytes of the helper that ran.
            Assert.Equal(File.ReadAllBytes(self), File.ReadAllBytes(helper));
            // After two runs the backup still holds the original text rather than the copy written
            // by the first run.
            Assert.Equal("old helper", File.ReadAllText(helper + ".old"));
        }

        [Fact]
        public void HelperArgumentRules()
        {
            // The parser is a private static method of Program, reached by reflection.
            var parse = typeof(CETHelperForm).Assembly.GetType("Mitavan.CETHelper.Program").GetMethod("getHelperArgs", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string[], InstallHelperArgs> getHelperArgs = args => (InstallHelperArgs)parse.Invoke(null, new object[] { args });

            var plain = getHelperArgs(new string[0]);
            // With no arguments, the helper shows its main dialog.
            Assert.True(plain.ShowDialog);

            // Flags match regardless of case, as /CLEANUPUSERFILES shows. Any job flag turns the
            // dialog off, and /versionId= fills VersionIdOverride.
            var later = getHelperArgs(new[] { "/CLEANUPUSERFILES", "/showInstallManager", "/stayOnVersion", "/installId={G}", "/versionId=ab" });
            Assert.False(later.ShowDialog);
            Assert.True(later.ShowInstallManager && later.DoCleanUpUserFiles && later.StayOnInstallHelperVersion);
            Assert.Equal("{G}", later.InstallId);
            Assert.Equal("ab", later.VersionIdOverride);

            // After /cetlaunch, nothing is parsed: /versionid sets no override and /doUninstall no
            // uninstall. The rest are joined into CETLaunchArgs, with "a b" quoted again because
            // of its space.
            var launch = getHelperArgs(new[] { "/cetlaunch", "/versionid=ab", "a b", "/doUninstall" });
            Assert.True(launch.DoCETLaunch);
            Assert.False(launch.DoUninstall);
            Assert.Null(launch.VersionIdOverride);
            Assert.Equal("/versionid=ab \"a b\" /doUninstall", launch.CETLaunchArgs);
        }

        [Fact]
        public void TheMachineBuildsItsWorkersFromTheFlags()
        {
            // The machine type and its Workers property are reached by reflection, and worker type
            // names are compared in their order.
            var machineType = typeof(CETHelperForm).Assembly.GetType("CETHelper.ApplicationLogic.InstallHelperMachine");
            Func<InstallHelperArgs, string[]> workers = args =>
            {
                object machine = Activator.CreateInstance(machineType, args);
                var list = (System.Collections.IEnumerable)machineType.GetProperty("Workers").GetValue(machine);
                return list.Cast<object>().Select(w => w.GetType().Name).ToArray();
            };
            Assert.Empty(workers(new InstallHelperArgs()));
            // Worked cases: no flag gives no worker; cleaning preferences or launching each adds
            // the kill-processes worker before its own; uninstall alone gets no kill worker.
            Assert.Equal(new[] { "KillProcessesWorker" }, workers(new InstallHelperArgs { DoKillProcesses = true }));
            Assert.Equal(new[] { "KillProcessesWorker", "FactoryResetWorker" }, workers(new InstallHelperArgs { DoCleanPreferences = true }));
            Assert.Equal(new[] { "KillProcessesWorker", "CETLaunchWorker" }, workers(new InstallHelperArgs { DoCETLaunch = true }));
            Assert.Equal(new[] { "UninstallWorker" }, workers(new InstallHelperArgs { DoUninstall = true }));
            // With several flags, the kill worker appears once and the order is kill, factory
            // reset, launch, uninstall; DoCleanLocalAppData is what brings in the factory reset
            // here.
            Assert.Equal(new[] { "KillProcessesWorker", "FactoryResetWorker", "CETLaunchWorker", "UninstallWorker" },
                workers(new InstallHelperArgs { DoCleanLocalAppData = true, DoCETLaunch = true, DoUninstall = true }));
        }

        /// <summary>
        /// A write folder with the initial root and two background installs, each with a restore
        /// point; the first holds one extension.
        /// </summary>
        static string LayOutWriteFolder(string versionId)
        {
            string writeFolder = Path.Combine(AppData, "CET Data", versionId);
            // The initial root holds one base extension in Installed_1.
            Directory.CreateDirectory(Path.Combine(writeFolder, "Installed_1", "XX-Base.XX-Main.1.0.0.1-win64"));
            foreach (string bg in new[] { "bgInstall1", "bgInstall2" })
            {
                // Each background install lives under #sub with an _installCompleted marker, a
                // data/ddb_ folder and its own Installed_ folder.
                string root = Path.Combine(writeFolder, "#sub", bg);
                Directory.CreateDirectory(Path.Combine(root, "_installCompleted"));
                Directory.CreateDirectory(Path.Combine(root, "data", "ddb_" + bg, "win64"));
                // One extension folder per background install gives the grid three rows in all:
                // the base plus two.
                Directory.CreateDirectory(Path.Combine(root, "Installed_" + bg, "XX-Ext.XX-" + bg + ".2.0.0.1-win64"));
            }
            return writeFolder;
        }

        [Fact]
        public void InstallManagerListsTheWriteFolderSetsRestorePointsAndUpdatesTheHelper()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            string writeFolder = LayOutWriteFolder(versionId);
            // The outdated library lets the test see the helper update copy the built file back
            // over it.
            File.WriteAllText(Path.Combine(bin, "Configura.Utils.dll"), "outdated");
            var nodes = new List<string>();
            // The sentinels are the opposite of the expected values, so the asserts fail if the
            // callback never runs.
            int allRows = -1, sessionRows = -1;
            bool pendingAfterFirst = false, pendingAfterSecond = true;

            RunHelper(form =>
            {
                var control = TestEnv.Field<InstallationManagerControl>(form, "installationManagerControl1");
                var tree = TestEnv.Field<TreeView>(control, "treeView1");
                var grid = TestEnv.Field<DataGridView>(control, "gridViewExtensions");
                Action<TreeNodeCollection> collect = null;
                // Depth-first walk that records the text of every tree node.
                collect = list => { foreach (TreeNode node in list) { nodes.Add(node.Text); collect(node.Nodes); } };
                collect(tree.Nodes);
                allRows = grid.Rows.Count;
                // Selecting this nested node narrows the grid from three rows to the one extension
                // it holds.
                TreeNode session = tree.Nodes[0].Nodes[1].Nodes[1];
                tree.SelectedNode = session;
                sessionRows = grid.Rows.Count;

                var setActive = control.GetType().GetMethod("ItemSetActiveSnapshot_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                var snapshots = control.writeFolder.Snapshots.ToList();
                // The context-menu handler reads the snapshot from the MenuItem's Tag. Making the
                // first snapshot active leaves a _pending folder in bgInstall2, and making the
                // second active removes it.
                setActive.Invoke(control, new object[] { new MenuItem { Tag = snapshots[0] }, EventArgs.Empty });
                pendingAfterFirst = Directory.Exists(Path.Combine(writeFolder, "#sub", "bgInstall2", "_pending"));
                setActive.Invoke(control, new object[] { new MenuItem { Tag = control.writeFolder.Snapshots[1] }, EventArgs.Empty });
                pendingAfterSecond = Directory.Exists(Path.Combine(writeFolder, "#sub", "bgInstall2", "_pending"));

                // The update link's handler is invoked directly with null sender and arguments,
                // which it does not use.
                form.GetType().GetMethod("linkUpdateHelper_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                form.Close();
            }, "/showInstallManager", "/versionId=" + versionId);

            // The root node's text ends with the write folder's path.
            Assert.Contains(nodes, n => n.EndsWith(writeFolder));
            Assert.Contains("Initial State (nothing background-installed)", nodes);
            Assert.Contains("bgInstall1", nodes);
            Assert.Contains("Currently Used Restore Point", nodes);
            Assert.Contains("Installed_bgInstall1 (1 extensions)", nodes);
            Assert.Contains("XX-Ext.XX-bgInstall2 2.0.0.1", nodes);
            Assert.Equal(3, allRows);
            Assert.Equal(1, sessionRows);
            Assert.True(pendingAfterFirst);
            Assert.False(pendingAfterSecond);
            Assert.False(Directory.Exists(Path.Combine(writeFolder, "#sub", "bgInstall1", "_pending")));

            string built = TestEnv.BinDir;
            string target = InstalledInstance.GetByVersionId(versionId).BinFolderInOriginalInstallLocation();
            // The expected line is one cmd /c call with three copy /y commands joined by " & ",
            // copying helper, launcher and library from the build folder to the instance's
            // original bin folder.
            Assert.True(WaitForStubCall(string.Join(" & ", new[] { "CETHelper.exe", "CETLauncher.exe", "Configura.Utils.dll" }
                .Select(file => "copy /y " + Path.Combine(built, file) + " " + Path.Combine(target, file))).Insert(0, "cmd /c ")));
            // The cmd stand-in logs its call before it copies.
            byte[] utils = File.ReadAllBytes(Path.Combine(built, "Configura.Utils.dll"));
            // The logged call comes before the copy finishes, so the test polls until the
            // library's bytes match the built one.
            Assert.True(TestEnv.WaitUntil(() => File.ReadAllBytes(Path.Combine(bin, "Configura.Utils.dll")).SequenceEqual(utils)));
        }

        [Fact]
        public void StartupArgumentsEditorSavesDeletesAndMovesOrCopiesTheFolders()
        {
            string versionId, guid;
            TestEnv.RegisterInstance(out versionId, out guid);
            var instance = InstalledInstance.GetByVersionId(versionId);
            string sharedFile = CETLauncher.ApplicationLogic.Data.CETStartupArguments.GetStartupArgumentsFilePath(versionId, true);
            // The file written with true is the one this test expects to be gone after the editor
            // saves.
            new CETLauncher.ApplicationLogic.Data.CETStartupArguments(instance) { LaunchExtension = "shared.ext" }.SaveToDisk(versionId, true);
            string dataFolder = Path.Combine(AppData, "CET Data", versionId);
            TestEnv.Write(dataFolder, "data/kept.txt");
            TestEnv.Write(Path.Combine(Personal, "CET Documents"), "drawing.dwg");
            string target = TestEnv.NewDir("moved");
            string newData = Path.Combine(target, "data", versionId);
            string newDocs = Path.Combine(target, "docs");
            // The variable lets a folder be given as %MITAVAN_TEST_TARGET%, which must be saved
            // unexpanded.
            Environment.SetEnvironmentVariable("MITAVAN_TEST_TARGET", target);
            // step makes each window be handled once and in order: the installation manager first,
            // then the editor it opens.
            int step = 0;
            try
            {
                RunHelper(form =>
                {
                    if (form is InstallationManagerForm && step == 0)
                    {
                        step = 1;
                        var control = TestEnv.Field<InstallationManagerControl>(form, "installationManagerControl1");
                        // A version without the launcher hides the button; this one shows it again.
                        control.VersionId = "none" + versionId;
                        control.VersionId = versionId;
                        Assert.True(TestEnv.Field<Button>(control, "btnStartupArguments").Visible);
                        TestEnv.Field<Button>(control, "btnStartupArguments").PerformClick();
                        form.Close();
                    }
                    else if (form is StartupArgumentsEditor && step == 1)
                    {
                        step = 2;
                        // A data folder not named after the version keeps Save off while another field changes.
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textCETDataFolder").Text = target;
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textPreInstalledRoot").Text = target;
                        // Save stays disabled because the data folder is not named after the
                        // version.
                        Assert.False(TestEnv.Field<Button>(form, "btnSave").Enabled);
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textPreInstalledRoot").Text = "";
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textExecCodeFile").Text = "edited.cm";
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textCETDocumentsFolder").Text = "%MITAVAN_TEST_TARGET%/docs";
                        // Ticking copy before the documents move makes it a copy: drawing.dwg is
                        // then found in both places.
                        TestEnv.Field<CheckBox>(form, "checkCETDataCopyFromCurrent").Checked = true;
                        TestEnv.Field<Button>(form, "btnMoveCETDocumentsFromCurrent").PerformClick();
                        // Unticked again, the data folder's move is a real move, so kept.txt ends
                        // up only under newData.
                        TestEnv.Field<CheckBox>(form, "checkCETDataCopyFromCurrent").Checked = false;
                        // newData ends in the version id, so Save is allowed again.
                        TestEnv.Field<Mitavan.CETHelper.Controls.SettingsEditorTextBox>(form, "textCETDataFolder").Text = newData;
                        TestEnv.Field<Button>(form, "btnMoveCETDataFromCurrent").PerformClick();
                        TestEnv.Field<RadioButton>(form, "radioScopeAllUsers").Checked = true;
                        TestEnv.Field<Button>(form, "btnReset").PerformClick();
                        TestEnv.Field<Button>(form, "btnSave").PerformClick();
                    }
                }, "/showInstallManager", "/versionId=" + versionId);

                // The file loaded with false holds the edited values, while the shared file has
                // been removed.
                var saved = CETLauncher.ApplicationLogic.Data.CETStartupArguments.LoadFromDisk(instance, false);
                Assert.Equal("edited.cm", saved.ExecCodeFile);
                Assert.Equal("%MITAVAN_TEST_TARGET%/docs", saved.RedirectCETDocumentsFolder);
                Assert.Equal(newData, saved.RedirectWriteFolder);
                Assert.False(File.Exists(sharedFile));
                Assert.True(File.Exists(Path.Combine(newDocs, "drawing.dwg")));
                Assert.True(File.Exists(Path.Combine(Personal, "CET Documents", "drawing.dwg")));
                Assert.True(File.Exists(Path.Combine(newData, "data", "kept.txt")));
                // The per-user startupargs.xml is written to the default data folder again on save.
                Assert.False(Directory.Exists(Path.Combine(dataFolder, "data")));
            }
            finally
            {
                // Deletes the shared file even when an assert fails.
                File.Delete(sharedFile);
            }
        }

        static string LayOutUserData(string versionId)
        {
            string writeFolder = Path.Combine(AppData, "CET Data", versionId);
            // Contents give known sizes: run.cmlog is 5 bytes and counts as log files, catalog.dat
            // is 3 bytes and counts as catalog data.
            TestEnv.Write(writeFolder, "cache/file.bin", "12345678");
            TestEnv.Write(writeFolder, "run.cmlog", "12345");
            TestEnv.Write(writeFolder, "data/cet.designer.first-started");
            TestEnv.Write(writeFolder, "Installed_1/XX-Ext.XX-Main.1.0.0.1-win64/ext.cmdrv");
            TestEnv.Write(writeFolder, "cetCatalog/catalog.dat", "123");
            TestEnv.Write(Path.Combine(Personal, "CET Documents", "Preferences", versionId), "cetRT.xml");
            return writeFolder;
        }

        /// <summary>
        /// Opens the clear-data dialog; once its sizes are counted, act gets it, and a delete is
        /// confirmed. Returns the sizes shown for log files and catalog data.
        /// </summary>
        static string[] ClearUserData(string versionId, Action<Form> act)
        {
            string[] sizes = null;
            RunHelper(form =>
            {
                // The callback runs more than once, so it returns early for message boxes
                // (answered OK), after sizes are taken, and until the dialog's background count
                // reports completion.
                if (AnswerMessageBox(form) || sizes != null || !TestEnv.Field<bool>(form, "updateCountCompleted"))
                    return;
                // Waits 200 ms and pumps messages so the size labels show the finished count
                // before they are read.
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();
                sizes = new[] { "labelLogFilesSize", "labelCatalogDataSize" }.Select(name => TestEnv.Field<Label>(form, name).Text).ToArray();
                act(form);
            }, "/clearDataOnUninstall", "/versionId=" + versionId);
            return sizes;
        }

        [Fact]
        public void ClearDataOnUninstallCountsAndDeletesTheTickedCategories()
        {
            string versionId, guid;
            TestEnv.RegisterInstance(out versionId, out guid);
            string writeFolder = LayOutUserData(versionId);

            string[] sizes = ClearUserData(versionId, form => TestEnv.Field<Button>(form, "btnDeleteSelected").PerformClick());

            // One file of 5 bytes and one of 3 bytes, matching the layout written above.
            Assert.Equal(new[] { "1 files, 5 bytes", "1 files, 3 bytes" }, sizes);
            // With the default ticks, only cetCatalog remains and the write folder holds no loose
            // files; preferences are not ticked by default, so cetRT.xml stays.
            Assert.Equal(new[] { "cetCatalog" }, Directory.GetDirectories(writeFolder).Select(Path.GetFileName));
            Assert.Empty(Directory.GetFiles(writeFolder));
            Assert.True(File.Exists(Path.Combine(Personal, "CET Documents", "Preferences", versionId, "cetRT.xml")));

            // With the extensions kept, the first-started marker survives the cached data.
            LayOutUserData(versionId);
            ClearUserData(versionId, form =>
            {
                TestEnv.Field<CheckBox>(form, "checkInstalledExtensions").Checked = false;
                TestEnv.Field<Button>(form, "btnDeleteSelected").PerformClick();
            });
            Assert.False(Directory.Exists(Path.Combine(writeFolder, "cache")));
            Assert.True(File.Exists(Path.Combine(writeFolder, "data", "cet.designer.first-started")));
            Assert.True(Directory.Exists(Path.Combine(writeFolder, "Installed_1")));

            // A delete that fails, here on a first-started file left in the temp folder, is
            // reported and the dialog stays open.
            string leftover = TestEnv.Write(Path.GetTempPath(), "cet.designer.first-started");
            int messageBoxes = 0;
            try
            {
                RunHelper(form =>
                {
                    // Message boxes are counted and answered; after two of them the dialog is
                    // cancelled, and before any, a delete is started once counting completes.
                    if (AnswerMessageBox(form))
                        messageBoxes++;
                    else if (messageBoxes == 2)
                        TestEnv.Field<Button>(form, "btnCancel").PerformClick();
                    else if (messageBoxes == 0 && TestEnv.Field<bool>(form, "updateCountCompleted"))
                    {
                        TestEnv.Field<CheckBox>(form, "checkInstalledExtensions").Checked = false;
                        TestEnv.Field<Button>(form, "btnDeleteSelected").PerformClick();
                    }
                }, "/clearDataOnUninstall", "/versionId=" + versionId);
                // Exactly two message boxes appear for the failing delete.
                Assert.Equal(2, messageBoxes);

                ClearUserData(versionId, form => TestEnv.Field<Button>(form, "btnCancel").PerformClick());
                // Cancelling the dialog sets the process exit code to -1.
                Assert.Equal(-1, Environment.ExitCode);
            }
            finally
            {
                File.Delete(leftover);
                // ExitCode is process-wide, so it is reset for the tests that follow.
                Environment.ExitCode = 0;
            }

            // With the data folder redirected to one not made yet, the ticked preferences still go.
            string other;
            TestEnv.RegisterInstance(out other, out guid);
            // The second instance's data folder is redirected to a path inside a new folder that
            // does not exist yet.
            new CETLauncher.ApplicationLogic.Data.CETStartupArguments(InstalledInstance.GetByVersionId(other)) { RedirectWriteFolder = Path.Combine(TestEnv.NewDir("redirect"), other) }.SaveToDisk(other, false);
            string preferences = TestEnv.Write(Path.Combine(Personal, "CET Documents", "Preferences", other), "cetRT.xml");
            ClearUserData(other, form =>
            {
                TestEnv.Field<CheckBox>(form, "checkPreferences").Checked = true;
                TestEnv.Field<Button>(form, "btnDeleteSelected").PerformClick();
            });
            // With checkPreferences ticked, the preferences file is deleted even though the
            // redirected data folder was never created.
            Assert.False(File.Exists(preferences));
        }
    }
}
