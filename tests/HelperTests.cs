/*
 * Exercises the helper program end to end. The first class drives its main window with options
 * ticked, then checks three things: what the window logs, what it deletes from the instance's
 * write folder, and which arguments reach the launched program. The second class checks how the
 * helper finds a newer copy of itself in a patch folder under "#sub", and how that copy, once run,
 * does the clean-up itself. The tests set up state by writing marker files and folders into the
 * instance's write folder. They read results from the window's log list, from the file system and
 * from CETLaunch.log in the bin folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CETHelper.ApplicationLogic;
using Mitavan.CETHelper;
using Mitavan.CETLauncher.ApplicationLogic;
using Xunit;

namespace Mitavan.Tests
{
    public class HelperMainWindowTests
    {
        /// <summary>
        /// Ticks the clean start, diagnostic and no-fallback-settings boxes and presses Start. It
        /// expects process killing and the launcher lookup in the log, and the Application folder
        /// removed from the write folder. It also expects the three options to appear as /clean,
        /// factoryReset and diagnosticMode after the /exec boot file.
        /// </summary>
        [Fact]
        public void TickedOptionsReachTheApplicationThroughTheInstancesLauncher()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            string writeFolder = InstalledInstance.GetByVersionId(versionId).GetStartupArguments().GetWriteFolder();
            // This is the same first-start marker the launcher tests write to get past their
            // welcome window; old.txt gives the clean start an Application folder to remove.
            TestEnv.Write(writeFolder, "data/cet.designer.first-started");
            TestEnv.Write(writeFolder, "Application/old.txt");
            string[] log = null;
            TestEnv.RunMainWithForms(typeof(CETHelperForm).Assembly, new[] { "/versionId=" + versionId }, form =>
            {
                Assert.IsType<CETHelperForm>(form);
                TestEnv.Field<CheckBox>(form, "checkCleanStart").Checked = true;
                TestEnv.Field<CheckBox>(form, "checkDiagnosticStart").Checked = true;
                TestEnv.Field<CheckBox>(form, "checkStartWithoutFallbackSettings").Checked = true;
                TestEnv.Field<Button>(form, "btnStart").PerformClick();
                // The log is copied out while the form is still open, because the assertions run
                // only after the form's loop has returned.
                var items = TestEnv.Field<ListBox>(form, "listLog").Items;
                log = new string[items.Count];
                items.CopyTo(log, 0);
                form.Close();
            });
            Assert.Contains(log, line => line.Contains("* Killing locking processes.."));
            Assert.Contains(log, line => line.Contains("Starting CETLaunch found at path: "));
            Assert.False(Directory.Exists(Path.Combine(writeFolder, "Application")));

            // The first line of CETLaunch.log holds the bin folder, as the launcher tests show, so
            // only the lines after it are compared as arguments.
            string launched = Path.Combine(bin, "CETLaunch.log");
            Assert.True(TestEnv.WaitForFile(launched, 30000));
            Assert.Equal(new[] { "/exec", "$CM_HOME/cet/runtime/boot/boot.cm", "/clean", "/prop", "launch", "cet.designer",
                "/prop", "factoryReset", "true", "/prop", "diagnosticMode", "true" }, File.ReadAllLines(launched).Skip(1));
        }
    }

    public class HelperRelaunchTests
    {
        /// <summary>
        /// Checks the lookup state by state: with no marker it gives null, and _installCompleted
        /// gives the patch's CETHelper.exe. Adding _pending or _installFailed beside
        /// _installCompleted gives null again.
        /// </summary>
        [Fact]
        public void ANewerHelperInACompletedPatchIsFoundUnlessPendingOrFailed()
        {
            var helperArgs = new InstallHelperArgs();
            string writeFolder = helperArgs.InstalledInstanceData.GetStartupArguments().GetWriteFolder();
            // A random six-character suffix keeps this patch folder apart from any other under the
            // same #sub folder.
            string patch = Path.Combine(writeFolder, "#sub", "patch" + Guid.NewGuid().ToString("N").Substring(0, 6));
            string bin = Path.Combine(patch, "Installed_1", "cet.runtime", "bin");
            TestEnv.Write(bin, "CETHelper.exe");
            TestEnv.Write(bin, Path.Combine("win64", "_cvm.dll"));
            try
            {
                Assert.Null(CETHelperForm.GetPathToNewerVersion(helperArgs));
                Directory.CreateDirectory(Path.Combine(patch, "_installCompleted"));
                Assert.Equal(Path.Combine(bin, "CETHelper.exe"), CETHelperForm.GetPathToNewerVersion(helperArgs));

                foreach (string marker in new[] { "_pending", "_installFailed" })
                {
                    Directory.CreateDirectory(Path.Combine(patch, marker));
                    Assert.Null(CETHelperForm.GetPathToNewerVersion(helperArgs));
                    Directory.Delete(Path.Combine(patch, marker));
                }
            }
            finally
            {
                // The patch is removed even when an assertion fails, so later lookups in the
                // shared write folder cannot find it.
                Directory.Delete(patch, true);
            }
        }

        /// <summary>
        /// Copies the instance's bin files into a completed patch and runs the instance's helper
        /// under mono with /cleanUpUserFiles. It then waits for both the per-version preferences
        /// folder and the whole write folder to disappear.
        /// </summary>
        [Fact]
        public void TheHelperOfAPatchUnderTheSubFolderDoesTheWorkItselfInsteadOfRelaunching()
        {
            string versionId, guid;
            string bin = TestEnv.RegisterInstance(out versionId, out guid);
            string writeFolder = InstalledInstance.GetByVersionId(versionId).GetStartupArguments().GetWriteFolder();
            string patch = Path.Combine(writeFolder, "#sub", "patch1");
            string patchBin = Path.Combine(patch, "Installed_p1", "cet.runtime", "bin");
            Directory.CreateDirectory(Path.Combine(patch, "_installCompleted"));
            TestEnv.Write(patchBin, Path.Combine("win64", "_cvm.dll"));
            // The patch gets a full copy of the helper and its dependencies so that it can run on
            // its own.
            foreach (string file in Directory.GetFiles(bin))
                File.Copy(file, Path.Combine(patchBin, Path.GetFileName(file)));
            string preferences = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CET Documents", "Preferences", versionId);
            TestEnv.Write(preferences, "cetRT.xml");
            try
            {
                // The instance's helper hands on to the patch's, which cleans up (its own folder too).
                Assert.Equal(0, TestEnv.Run("mono", Path.Combine(bin, "CETHelper.exe"), "/cleanUpUserFiles", "/versionId=" + versionId));
                Assert.True(TestEnv.WaitUntil(() => !Directory.Exists(preferences) && !Directory.Exists(writeFolder), 30000));
            }
            finally
            {
                // The guard is needed because a successful run deletes the write folder and the
                // patch inside it.
                if (Directory.Exists(patch))
                    Directory.Delete(patch, true);
            }
        }
    }
}
