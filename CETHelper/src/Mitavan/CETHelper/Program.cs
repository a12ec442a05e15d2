/*
 * Entry point of the helper. It parses the command line into an InstallHelperArgs object, may hand
 * off to a newer helper executable, and then picks one mode to run. Unless /stayOnVersion is
 * given, a newer version found elsewhere is launched and this process exits. With no arguments, it
 * opens the main form, or runs a silent clean-up when the process name marks a server reset. With
 * arguments, it first handles the one-shot switches, then chooses between the installation
 * manager, the clear-data dialog, uninstall, the main form, or a windowless run of the helper
 * machine. Any exception that reaches Main is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using CETHelper.ApplicationLogic;

namespace Mitavan.CETHelper
{
    static class Program
    {
        /// <summary>
        /// Passing -1 as the process id makes AttachConsole target the parent process's console.
        /// </summary>
        private const int ATTACH_PARENT_PROCESS = -1;
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        /// <summary>
        /// Returns true only when a newer path exists and differs, ignoring case, from this
        /// executable's own path. The comparison keeps the helper from relaunching itself when it
        /// already is the newest copy.
        /// </summary>
        private static bool switchToLatestVersion(InstallHelperArgs helperArgs)
        {
            string currentPath = CETHelperForm.GetCurrentApplicationPath();
            InstalledInstance instance = helperArgs.InstalledInstanceData;
            if (instance != null)
            {
                string pathToNewerVersion = CETHelperForm.GetPathToNewerVersion(helperArgs);
                if (!string.IsNullOrEmpty(pathToNewerVersion) && !string.Equals(pathToNewerVersion, currentPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    CETHelperForm.LaunchOtherVersion(pathToNewerVersion, helperArgs);
                    return true;
                }
            }
            return false;
        }

        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Parsing comes first because the stay-on-version flag and every mode chosen below
                // are read from this object.
                InstallHelperArgs helperArgs = getHelperArgs(args);

                // if we are not told to stay, see if we need to rerun on latest version
                if(!helperArgs.StayOnInstallHelperVersion)
                {
                    if (switchToLatestVersion(helperArgs))
                    {
                        return;
                    }
                }

                // With zero arguments, getHelperArgs has left ShowDialog true and every other flag
                // false.
                if (args.Length == 0)
                { 
                    bool isServerReset = false;
                    Process curProcess = Process.GetCurrentProcess();
                    if(curProcess != null)
                    {
                        string curProcessName = curProcess.ProcessName;
                        // ProcessName is the executable's file name without its extension, so a
                        // copy of this program saved under this name runs the reset instead of
                        // showing a form.
                        if(curProcessName == "CatalogueServerReset")
                        {
                            isServerReset = true;
                        }
                    }

                    // The reset clears preferences and local app data under a fixed version id but
                    // keeps the catalogue folder. Because ShowDialog is false, it falls through to
                    // the windowless machine run below.
                    if (isServerReset)
                    {
                        helperArgs.DoCleanPreferences = true;
                        helperArgs.DoCleanLocalAppData = true;
                        helperArgs.ShowDialog = false;
                        helperArgs.VersionIdOverride = "Configura Catalogue Server";
                        helperArgs.DontDeleteCatalogDirInAppData = true;
                    }
                    else
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new CETHelperForm(helperArgs));
                        return;
                    }
                }
                else
                {
                    // The two shortcut switches end the process as soon as either is met.
                    // /selfinstall ends it only when the self-install method returns true, and
                    // /clearDataOnUninstall just sets a flag, so scanning continues.
                    foreach (string argOrNull in args)
                    {
                        string arg = argOrNull ?? "";
                        if (String.Compare(arg, "/updateShortcutNames", true) == 0)
                        {
                            // Errors are swallowed, so this switch ends the process silently
                            // whether or not the task worked.
                            try
                            {
                                ShortcutRenamer.AddVersionIdToShortcutNames(helperArgs);
                            }
                            catch (System.Exception)
                            {
                            }
                            return;
                        }
                        else if (String.Compare(arg, "/deleteShortcutsAndCleanUpInstallDirs", true) == 0)
                        {
                            try
                            {
                                ShortcutRenamer.DeleteShortcutsAndCleanUpOldInstalls(helperArgs);
                            }
                            catch (System.Exception)
                            {
                            }
                            return;
                        }
                        else if (String.Compare(arg, "/selfinstall", true) == 0)
                        {
                            // Passing false means no question is asked and patching runs at once
                            // when the helper is outside Program Files. If it returns false, the
                            // loop goes on and the normal modes below run.
                            if (checkSelfInstall(false))
                            {
                                return;
                            }
                        }
                        else if (String.Compare(arg, "/clearDataOnUninstall", true) == 0)
                        {
                            helperArgs.ShowUninstallClearDataDialog = true;
                        }
                    }
                }

                try
                {
                    // Failures while creating the folder are ignored, so later code that uses
                    // AppDataDir gets no earlier warning.
                    if (!Directory.Exists(helperArgs.AppDataDir))
                    {
                        Directory.CreateDirectory(helperArgs.AppDataDir);
                    }
                }
                catch (System.Exception)
                {
                }

                // ShowInstallManager is checked first, so it takes priority over the clear-data
                // dialog and the other branches when several flags are set.
                if (helperArgs.ShowDialog || helperArgs.ShowInstallManager || helperArgs.ShowUninstallClearDataDialog)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    if (helperArgs.ShowInstallManager)
                    {
                        InstallationManagerForm form = new InstallationManagerForm(helperArgs.VersionId);
                        Application.Run(form);
                    }
                    else if(helperArgs.ShowUninstallClearDataDialog)
                    {
                        ClearUserDataForm form = new ClearUserDataForm(helperArgs.VersionId);
                        form.InitializeUninstallDefaults();
                        Application.Run(form);
                        // A cancelled dialog sets exit code -1 so the process that started the
                        // helper can see the cancel.
                        if (form.DialogResult == DialogResult.Cancel)
                        {
                            Environment.ExitCode = -1;
                        }
                    }
                    else if (helperArgs.DoUninstall)
                    {
                        CETHelperForm form = new CETHelperForm(helperArgs);
                        form.DoUninstall();
                    }
                    else
                    {
                        Application.Run(new CETHelperForm(helperArgs));
                    }
                }
                else
                {
                    // This runs with no window whenever no dialog flag is set, for example for
                    // /cetlaunch or /cleanUpUserFiles, and its output goes to a log file in the
                    // temp folder.
                    InstallHelperMachine machine = new InstallHelperMachine(helperArgs);
                    machine.DirectOutputToLogFileInTemp = true;
                    machine.ExecuteAll();
                }                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Parsing starts from ShowDialog true, and each mode switch clears it. Switches match
        /// case-insensitively and unknown arguments are ignored. A later argument overwrites an
        /// earlier one, so two /versionid= arguments keep the last value.
        /// </summary>
        private static InstallHelperArgs getHelperArgs(string[] args)
        {
            InstallHelperArgs result = new InstallHelperArgs();
            result.ArgsToProcess = args;
            result.ShowDialog = true;
            string installIdPrefixLower = "/installid=";
            string versionIdPrefixLower = "/versionid=";
            for(int i=0; i<args.Length; i++)
            {
                string arg = args[i] ?? "";

                if (String.Compare(arg, "/cleanUpUserFiles", true) == 0)
                {
                    result.DoCleanPreferences = true;
                    result.DoCleanLocalAppData = true;
                    result.ShowDialog = false;
                }
                else if (String.Compare(arg, "/cetlaunch", true) == 0)
                {
                    // assume the rest of the params should be passed to the child process (i.e. the launcher
                    // that needs to launch CET) - this will give us our /cetlaunch arg
                    StringBuilder sb = new StringBuilder();
                    // Everything after /cetlaunch is joined with single spaces. Arguments that
                    // contain spaces are quoted again, as they arrived.
                    for(int j=i+1; j<args.Length; j++)
                    {
                        if (sb.Length > 0) sb.Append(' ');
                        sb.Append(args[j].Contains(" ") ? '"' + args[j] + '"' : args[j]);
                    }

                    result.DoCETLaunch = true;
                    result.CETLaunchOverrideArgs = sb.ToString();
                    result.ShowDialog = false;
                    break; // break out of loop because we don't want to process any more args here - we just want them to get passed on to the child process
                }
                else if (String.Compare(arg, "/showInstallManager", true) == 0)
                {
                    result.ShowDialog = false;
                    result.ShowInstallManager = true;
                }
                else if (String.Compare(arg, "/stayOnVersion", true) == 0)
                {
                    result.StayOnInstallHelperVersion = true;
                }
                else if (String.Compare(arg, "/doUninstall", true) == 0)
                {
                    result.ShowDialog = false;
                    result.DoUninstall = true;
                }
                else if (arg.ToLower().StartsWith(installIdPrefixLower) && arg.Length > installIdPrefixLower.Length)
                {
                    result.InstallId = arg.Substring(arg.IndexOf('=') + 1);
                }
                else if (arg.ToLower().StartsWith(versionIdPrefixLower) && arg.Length > versionIdPrefixLower.Length)
                {
                    result.VersionIdOverride = arg.Substring(arg.IndexOf('=') + 1);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when it handled the request and the caller should exit. Returns false when
        /// running from under a Program Files folder, or when the user declines.
        /// </summary>
        private static bool checkSelfInstall(bool askUser = true)
        {
            // if running self for directly, then offer to replace helpers
            string currentPath = CETHelperForm.GetCurrentApplicationPath();
            string programFilesPath = Environment.GetEnvironmentVariable("ProgramFiles");
            if (String.IsNullOrEmpty(programFilesPath)) programFilesPath = "";
            string programFilesX86Path = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            if (String.IsNullOrEmpty(programFilesX86Path)) programFilesX86Path = "";
            // A plain prefix test on the path: the helper counts as installed when its path begins
            // with either Program Files folder. The x86 test is skipped when that variable is
            // absent.
            if (!currentPath.StartsWith(programFilesPath)
                && (String.IsNullOrEmpty(programFilesX86Path) || !currentPath.StartsWith(programFilesX86Path)))
            {
                if (askUser)
                {
                    string msg = "Do you want to update CET Install Helper on this machine?";
                    if (MessageBox.Show(msg, "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // In asking mode, this executable is relaunched with the runas verb and
                        // /selfinstall, which reaches this method again with askUser false.
                        ProcessStartInfo startInfo = new ProcessStartInfo(currentPath, "/selfinstall");
                        startInfo.Verb = "runas";
                        Process.Start(startInfo);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    List<string> candidateLocations = new List<string>();
                    // Every copy of the helper executable under a fixed folder name is searched
                    // for recursively in each Program Files root. The x86 root is added only when
                    // it is set and differs from the first.
                    candidateLocations.Add(Path.Combine(programFilesPath, "Configura CET Designer"));
                    if (programFilesPath != programFilesX86Path && !String.IsNullOrEmpty(programFilesX86Path))
                    {
                        candidateLocations.Add(Path.Combine(programFilesX86Path, "Configura CET Designer"));
                    }

                    List<string> helperLocations = new List<string>();
                    foreach (string candidateLocation in candidateLocations)
                    {
                        if (Directory.Exists(candidateLocation))
                        {
                            foreach (string helperLoc in Directory.GetFiles(candidateLocation, "CETHelper.exe", SearchOption.AllDirectories))
                            {
                                helperLocations.Add(helperLoc);
                            }
                        }
                    }

                    List<string> replaced = new List<string>();

                    foreach (string loc in helperLocations)
                    {
                        try
                        {
                            string helperLocOld = loc + ".old";
                            // The .old backup is refreshed only when the current file's timestamp
                            // differs from this helper's. File.Copy keeps the source timestamp, so
                            // a second patch run does not overwrite the backup with an already
                            // patched copy.
                            if (!File.Exists(helperLocOld) || new FileInfo(currentPath).LastWriteTime != new FileInfo(loc).LastWriteTime)
                            {
                                File.Copy(loc, helperLocOld, true);
                            }

                            // Each copy is patched separately. A failure is reported and the loop
                            // moves on, so the summary lists only the files actually overwritten.
                            File.Copy(currentPath, loc, true);
                            replaced.Add(loc);
                        }
                        catch (System.Exception ex)
                        {
                            MessageBox.Show("Error patching '" + loc + "': " + ex.Message);
                        }
                    }

                    StringBuilder sb = new StringBuilder();

                    if (replaced.Count > 0)
                    {
                        sb.AppendLine("Successfully patched the following files: ");
                        foreach (string rep in replaced)
                        {
                            sb.AppendLine(rep);
                        }
                    }
                    else
                    {
                        sb.AppendLine("No files patched");
                    }

                    MessageBox.Show(sb.ToString());

                    // Returns true even when nothing was patched, so Main exits after showing the
                    // summary.
                    return true;
                }
            }
            else return false;
        }
    }
}
