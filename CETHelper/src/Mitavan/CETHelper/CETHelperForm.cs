using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mitavan.CETLauncher;
using CETHelper.ApplicationLogic;

namespace Mitavan.CETHelper
{
    /// <summary>
    /// The helper's main window: shows the version it acts on, lets the user pick the launch
    /// options, starts the application through InstallHelperMachine and lists the machine's log.
    /// </summary>
    public partial class CETHelperForm : CETBaseForm
    {
        private InstallHelperArgs helperArgs;

        public CETHelperForm(InstallHelperArgs helperArgs)
        {
            InitializeComponent();
            this.helperArgs = helperArgs;
            textVersionId.Text = helperArgs.VersionId;
        }

        /// <summary>
        /// Runs the uninstall headless, logging to a file in Temp as the command-line path does.
        /// Without an /installId= argument the install GUID of the instance is used.
        /// </summary>
        public void DoUninstall()
        {
            if (string.IsNullOrEmpty(helperArgs.InstallId))
            {
                helperArgs.InstallId = helperArgs.InstalledInstanceData.InstallGuid;
            }
            helperArgs.DoUninstall = true;
            InstallHelperMachine machine = new InstallHelperMachine(helperArgs);
            machine.DirectOutputToLogFileInTemp = true;
            machine.ExecuteAll();
        }

        public static string GetCurrentApplicationPath()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        /// <summary>
        /// The helper in the newest runtime installed by a patch, or null when there is none.
        /// </summary>
        public static string GetPathToNewerVersion(InstallHelperArgs helperArgs)
        {
            string binFolder = helperArgs.InstalledInstanceData.FindUpdatedRuntimeBinFolderIfAny();
            if (string.IsNullOrEmpty(binFolder))
            {
                return null;
            }
            return Path.Combine(binFolder, "CETHelper.exe");
        }

        /// <summary>
        /// Starts the other helper with this run's arguments; arguments with spaces arrive
        /// unquoted, so they are quoted again.
        /// </summary>
        public static void LaunchOtherVersion(string helperPath, InstallHelperArgs helperArgs)
        {
            var args = (helperArgs.ArgsToProcess ?? new string[0]).Select(arg => arg.Contains(' ') ? '"' + arg + '"' : arg);
            Process.Start(helperPath, string.Join(" ", args));
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            helperArgs.DoStartDesigner = checkStartDesigner.Checked;
            helperArgs.DoCleanStart = checkCleanStart.Checked;
            helperArgs.DoDiagnosticStart = checkDiagnosticStart.Checked;
            helperArgs.DoStartWithoutFallbackSettings = checkStartWithoutFallbackSettings.Checked;
            helperArgs.DoCleanPreferences = checkCleanPreferences.Checked;
            helperArgs.DoCleanLocalAppData = checkCleanLocalAppData.Checked;
            helperArgs.DoCETLaunch = true;
            InstallHelperMachine machine = new InstallHelperMachine(helperArgs);
            // The workers are chosen when the machine is built, so a later uninstall does not launch again.
            helperArgs.DoCETLaunch = false;
            machine.DirectOutputToLogFileInTemp = false;
            machine.ExecuteAll();

            listLog.Items.Clear();
            for (int i = 0; i < machine.GetLogCount(); i++)
            {
                LogEntry entry = machine.GetLogEntry(i);
                listLog.Items.Add(entry.TimeStamp.ToString("HH:mm:ss") + "  " + entry.Message);
            }
        }

        private void btnUninstall_Click(object sender, EventArgs e)
        {
            DoUninstall();
        }
    }
}
