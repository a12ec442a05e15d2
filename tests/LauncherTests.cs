/*
 * Drives the launcher's entry point through its forms. These are the banner shown without an
 * instance, the welcome before the first start, the wait while the redirected documents drive
 * connects, the incompatible-software dialog and the permission form that runs queued commands.
 * Startup settings are merged from a per-user and a shared file and rendered as a command line.
 * The launched program records that command line in CETLaunch.log, one argument per line after the
 * bin folder. Most tests register their own instance and pass /versionid so the launcher picks it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Mitavan.CETLauncher;
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using Xunit;

namespace Mitavan.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// Runs the launcher's Main with the given arguments and hands each form it shows to
        /// onForm.
        /// </summary>
        static void RunLauncher(Action<Form> onForm, params string[] args)
        {
            TestEnv.RunMainWithForms(typeof(CETLauncherForm).Assembly, args, onForm);
        }

        /// <summary>
        /// The welcome closes by itself once the application marks its first start.
        /// </summary>
        static void MarkFirstStart(InstalledInstance instance)
        {
            TestEnv.Write(Path.Combine(instance.GetStartupArguments().GetWriteFolder(), "data"), "cet.designer.first-started");
        }

        /// <summary>
        /// Without /versionid the launcher shows its banner form, recognised here by having a
        /// background image.
        /// </summary>
        [Fact]
        public void WithoutAnInstalledInstanceTheBannerWindowShows()
        {
            Form shown = null;
            bool hadBanner = false;
            RunLauncher(form =>
            {
                shown = form;
                hadBanner = form.BackgroundImage != null;
                form.Close();
            });
            Assert.IsType<CETLauncherForm>(shown);
            Assert.True(hadBanner);
        }

        /// <summary>
        /// Saves a per-user file (exec user.cm, documents redirect) and a shared file (exec
        /// shared.cm, launch extension). It expects the caller's /prop first, user.cm as the exec,
        /// the shared extension as launch, and the redirect with a trailing slash.
        /// </summary>
        [Fact]
        public void LaunchPassesArgumentsAndStartupSettingsAndShowsTheWelcomeUntilTheFirstStart()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            var instance = InstalledInstance.GetByVersionId(versionId);
            string docs = Path.Combine(TestEnv.NewDir("docs"), "CET Documents");
            // Both files are read; the per-user file is applied last, so its settings win.
            new CETStartupArguments(instance) { ExecCodeFile = "user.cm", RedirectCETDocumentsFolder = docs }.SaveToDisk(versionId, false);
            new CETStartupArguments(instance) { ExecCodeFile = "shared.cm", LaunchExtension = "shared.ext" }.SaveToDisk(versionId, true);
            try
            {
                bool welcomeShown = false;
                RunLauncher(form =>
                {
                    Assert.IsType<FirstInstallForm>(form);
                    welcomeShown = true;
                    MarkFirstStart(instance);
                }, "/versionid=" + versionId, "/prop", "a b");

                Assert.True(welcomeShown);
                string log = Path.Combine(bin, "CETLaunch.log");
                Assert.True(TestEnv.WaitForFile(log));
                string[] lines = File.ReadAllLines(log);
                // The first log line is the bin folder, compared with forward slashes.
                Assert.Equal(bin, lines[0].Replace('\\', '/'));
                string expectedDocs = docs + "/";
                Assert.Equal(new[] { "/prop", "a b", "/exec", "user.cm", "/prop", "launch", "shared.ext", "/prop", "redirectCETDocuments", expectedDocs }, lines.Skip(1));
                Assert.True(Directory.Exists(docs));
                // The redirect is also written to a text file in the write folder, in backslash
                // form with a trailing backslash, and the target folder exists afterwards.
                Assert.Equal(docs.Replace('/', '\\') + "\\", File.ReadAllText(Path.Combine(instance.GetStartupArguments().GetWriteFolder(), "_redirectCETDocuments.txt")));

                // An application that cannot be started is an error for the caller.
                File.Delete(Path.Combine(bin, "CETLaunch.exe"));
                // The failure to start the deleted executable surfaces wrapped twice, with the
                // process start error innermost.
                var error = Assert.Throws<Exception>(() => RunLauncher(form => form.Close(), "/versionid=" + versionId));
                Assert.IsType<System.ComponentModel.Win32Exception>(error.InnerException.InnerException);
            }
            finally
            {
                // The shared settings file is deleted even when an assertion fails.
                File.Delete(CETStartupArguments.GetStartupArgumentsFilePath(versionId, true));
            }
        }

        /// <summary>
        /// CopySettingsFrom returns true when the source set anything and false for an empty
        /// source. A later copy overrides exec, while the root folder from the first copy stays
        /// because the second sets none.
        /// </summary>
        [Fact]
        public void StartupArgumentRules()
        {
            var instance = new InstalledInstance("rules", "", "/nowhere");
            var user = new CETStartupArguments(instance) { ExecCodeFile = "user.cm", PreInstalledRootFolder = @"C:\Root\" };
            var shared = new CETStartupArguments(instance) { ExecCodeFile = "shared.cm" };
            var merged = new CETStartupArguments(instance);
            Assert.True(merged.CopySettingsFrom(user, true));
            Assert.True(merged.CopySettingsFrom(shared, true));
            Assert.False(merged.CopySettingsFrom(new CETStartupArguments(instance), true));
            Assert.Equal("shared.cm", merged.ExecCodeFile);
            // Caller arguments come first, then the exec, the default launch of cet.designer and
            // the quoted root folder with its backslashes turned into slashes.
            Assert.Equal("/x /exec shared.cm /prop launch cet.designer /prop preInstalledRoot \"C:/Root/\"", merged.GetCommandLineArgs(new[] { "/x" }));
            // Caller arguments with /exec or /prop launch replace the settings' own.
            Assert.Equal("/exec a.cm /prop preInstalledRoot \"C:/Root/\"", merged.GetCommandLineArgs(new[] { "/exec a.cm" }));
            Assert.Equal("/prop launch b /exec shared.cm /prop preInstalledRoot \"C:/Root/\"", merged.GetCommandLineArgs(new[] { "/prop launch b" }));
            // A network share keeps its leading slashes.
            var share = new CETStartupArguments(instance) { RedirectCETDocumentsFolder = @"\\server\docs\" };
            Assert.EndsWith(" /prop redirectCETDocuments \"//server/docs/\"", share.GetCommandLineArgs());
        }

        /// <summary>
        /// A mount key with MountStatus 1 keeps the launcher on the wait form with the documents
        /// message and no launch log. The callback sets the status to 2, after which the launch
        /// goes ahead.
        /// </summary>
        [Fact]
        public void TheLaunchWaitsWhileTheRedirectedDocumentsDriveIsConnecting()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            var instance = InstalledInstance.GetByVersionId(versionId);
            new CETStartupArguments(instance) { RedirectCETDocumentsFolder = TestEnv.NewDir("docs") }.SaveToDisk(versionId, false);
            MarkFirstStart(instance);
            // Mono's registry keeps key names in lower case, so "HomeFolder" would not get its
            // display name here; another mount name is used.
            string mountKeyPath = @"SOFTWARE\Amazon\AppStream\Storage\" + versionId + @"\documents";
            using (var mount = Registry.LocalMachine.CreateSubKey(mountKeyPath))
                mount.SetValue("MountStatus", 1);
            try
            {
                string waitText = null;
                RunLauncher(form =>
                {
                    Assert.IsType<PreparingForLaunchForm>(form);
                    // The callback can run more than once while the form stays up, so the log
                    // check and the status change happen only on the first call.
                    if (waitText == null)
                    {
                        waitText = TestEnv.Field<Label>(form, "labelDetails").Text;
                        Assert.False(File.Exists(Path.Combine(bin, "CETLaunch.log")));
                        using (var mount = Registry.LocalMachine.CreateSubKey(mountKeyPath))
                            mount.SetValue("MountStatus", 2);
                    }
                }, "/versionid=" + versionId);
                Assert.Equal("Waiting for connection to documents...", waitText);
                Assert.True(TestEnv.WaitForFile(Path.Combine(bin, "CETLaunch.log")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Amazon\AppStream\Storage\" + versionId);
            }
        }

        /// <summary>
        /// A running process with the incompatible service's name makes the launcher show its
        /// dialog. Exit leaves the process running and produces no launch log. The close button
        /// records a taskkill call, after which the process exits and the launch goes on.
        /// </summary>
        [Fact]
        public void IncompatibleSoftwareIsClosedOnYesAndExitCancelsTheLaunch()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            MarkFirstStart(InstalledInstance.GetByVersionId(versionId));
            string nahimic = Path.Combine(TestEnv.NewDir("sw"), "nahimicsvc");
            // A copy of sleep gives a long-lived process under the expected name.
            File.Copy("/bin/sleep", nahimic);
            TestEnv.Run("/bin/chmod", "+x", nahimic);
            string log = Path.Combine(bin, "CETLaunch.log");

            using (var running = Process.Start(nahimic, "60"))
            try
            {
                RunLauncher(form =>
                {
                    Assert.IsType<IncompatibleSoftwareForm>(form);
                    TestEnv.Field<Button>(form, "btnExit").PerformClick();
                }, "/versionid=" + versionId);
                Assert.False(TestEnv.WaitForFile(log, 1000));
                Assert.False(running.HasExited);

                RunLauncher(form =>
                {
                    TestEnv.Field<Button>(form, "buttonCloseIt").PerformClick();
                }, "/versionid=" + versionId);
                Assert.True(running.WaitForExit(10000));
                Assert.Contains("cmd /c taskkill /f /im nahimicsvc.exe", File.ReadAllLines(TestEnv.StubCallLog));
                Assert.True(TestEnv.WaitForFile(log));
            }
            finally
            {
                // Left running, it would bring the dialog into every later launch.
                if (!running.HasExited)
                    running.Kill();
            }
        }

        /// <summary>
        /// The launcher reads elevreq.dat from the write folder, where each line is tab-separated:
        /// an id, the command name and its arguments. The form shows one row per command plus a
        /// display name taken from the id. OK creates the folder and copies the file, and no
        /// elevreq_ok.dat is left behind.
        /// </summary>
        [Fact]
        public void RequestPermissionsReviewsAndRunsTheQueuedCommands()
        {
            string versionId, guid;
            TestEnv.RegisterInstance(out versionId, out guid);
            string writeFolder = InstalledInstance.GetByVersionId(versionId).GetStartupArguments().GetWriteFolder();
            string work = TestEnv.NewDir("elev");
            string source = TestEnv.Write(work, "source.txt", "queued");
            string newDir = Path.Combine(work, "new dir");
            TestEnv.Write(writeFolder, "elevreq.dat",
                "ext.mitavan.demo\tdirectoryCreate\t" + newDir + "\t\t\t\n" +
                "ext.mitavan.demo\tfileCopy\t" + source + "\t" + Path.Combine(newDir, "copy.txt") + "\treplaceExisting\t\n");

            int rows = -1;
            string extension = null;
            RunLauncher(form =>
            {
                Assert.IsType<ElevatorForm>(form);
                rows = TestEnv.Field<DataGridView>(form, "gridViewItems").Rows.Count;
                extension = TestEnv.Field<Label>(form, "labelExtensionName").Text;
                // Only the commands shown run, though the file changes before OK.
                File.AppendAllText(Path.Combine(writeFolder, "elevreq_locked.dat"), "ext.mitavan.demo\tdirectoryCreate\t" + Path.Combine(work, "later") + "\t\t\t\n");
                TestEnv.Field<Button>(form, "buttonOK").PerformClick();
            }, "/versionid=" + versionId, "/requestPermissions", "/promptEvenIfElevated");

            Assert.Equal(2, rows);
            Assert.Equal("Mitavan", extension);
            Assert.Equal("queued", File.ReadAllText(Path.Combine(newDir, "copy.txt")));
            Assert.False(File.Exists(Path.Combine(writeFolder, "elevreq_ok.dat")));
            Assert.False(Directory.Exists(Path.Combine(work, "later")));
        }

        /// <summary>
        /// Runs a queue file directly. Only one mkdir for the repeated folder appears in the
        /// filtered call log, though the queue also holds a duplicate, a ping, a set-execute and a
        /// folder name with percent signs. The queue file is deleted afterwards.
        /// </summary>
        [Fact]
        public void QueuedCommandRules()
        {
            string work = TestEnv.NewDir("rules");
            string queue = Path.Combine(work, "elevreq_ok.dat");
            string twice = "e\tdirectoryCreate\t" + Path.Combine(work, "twice") + "\t\t\t";
            File.WriteAllLines(queue, new[]
            {
                twice,
                twice,
                "e\tservicePing\t\t\t\t",
                "e\tfileSetExecute\t" + Path.Combine(work, "x") + "\t\t\t",
                "e\tdirectoryCreate\t" + Path.Combine(work, "%unsafe%") + "\t\t\t",
                "e\tasyncCmd\t/bin/sh -c \"sleep 2; touch " + Path.Combine(work, "async-done") + "\"\t\t\t",
                "e\tsyncCmd\t/bin/sh -c \"sleep 1; touch " + Path.Combine(work, "sync-done") + "\"\t\t\t",
            });

            ElevatorForm.ExecuteCommandsFromFileIfAny(queue);

            // syncCmd is waited for, asyncCmd is not.
            Assert.True(File.Exists(Path.Combine(work, "sync-done")));
            Assert.False(File.Exists(Path.Combine(work, "async-done")));
            Assert.False(File.Exists(queue));
            // Only calls naming this test's folder, or a bare cmd with no arguments, are kept, so
            // unrelated entries in the call log are ignored.
            var calls = File.ReadAllLines(TestEnv.StubCallLog).Where(line => line.Contains(work) || line == "cmd ").ToList();
            Assert.Equal(new[] { "cmd /c mkdir " + Path.Combine(work, "twice") }, calls);
            // The async command still finishes within five seconds, which shows it was started and
            // not dropped.
            Assert.True(TestEnv.WaitForFile(Path.Combine(work, "async-done"), 5000));
        }
    }
}
