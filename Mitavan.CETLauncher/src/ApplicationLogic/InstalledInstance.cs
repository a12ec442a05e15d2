/*
 * Represents one installed CET copy found in the registry, and derives shortcut paths, launcher
 * paths and runtime bin folders from its version id, install GUID and install folder.
 * ReadInstalledInstancesFromRegistry builds instances from HKLM in both registry views. GetCurrent
 * guesses a version id from where this executable lives and looks it up there. Launching reads the
 * merged startup arguments from GetStartupArguments, prepares them and starts CETLaunch.exe in the
 * original install's cet.runtime\bin. Patched runtimes are looked up under the startup arguments'
 * write folder, and a runtime counts only if it holds both CETHelper.exe and win64\_cvm.dll.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using Mitavan.CETLauncher.ApplicationLogic.Data;

namespace Mitavan.CETLauncher.ApplicationLogic
{
    /// <summary>
    /// The System.ComponentModel attributes control display in a property grid: ReadOnly(true)
    /// properties are shown but cannot be edited, and Browsable(false) ones are hidden.
    /// </summary>
    public class InstalledInstance
    {
        [ReadOnly(true)]
        public string VersionID { get; set; }
        [ReadOnly(true)]
        public string InstallGuid { get; set; }
        [Browsable(false)]
        public string InstanceID { get; set; }
        [ReadOnly(true)]
        public string InstallLocation { get; set; }
        [Browsable(false)]
        public string StartMenuShortcuts { get; set; }
        [Browsable(false)]
        public string DesktopShortcut { get; set; }

        /// <summary>
        /// Takes the values read from the registry; the reader passes an empty string in place of a
        /// missing VersionID or InstallLocation, so these are not null when built from there.
        /// </summary>
        public InstalledInstance(string versionId, string installGuid, string installLocation)
        {
            this.VersionID = versionId;
            this.InstallGuid = installGuid;
            this.InstallLocation = installLocation;
        }

        public void CreateAllShortcuts()
        {
        }

        /// <summary>
        /// Deletes each of the three shortcut files that exists, then removes the whole Start menu
        /// folder recursively, so any other files in it go too. A failed delete throws and skips
        /// the remaining steps.
        /// </summary>
        public void DeleteAllShortcuts()
        {
            foreach (ShortcutData shortcut in this.GetAllShortcuts())
	        {
                if (File.Exists(shortcut.ShortcutFilePath))
                {
                    File.Delete(shortcut.ShortcutFilePath);
                }
	        }
            if (Directory.Exists(this.StartMenuShortcutDir))
            {
                Directory.Delete(this.StartMenuShortcutDir, true);
            }   
        }

        /// <summary>
        /// Runs msiexec's uninstall with the product code in InstallGuid and blocks until msiexec
        /// exits; the exit code is not inspected.
        /// </summary>
        public void Uninstall()
        {
            Process process = System.Diagnostics.Process.Start("msiexec", $"/uninstall \"{this.InstallGuid}\"");
            process.WaitForExit();
        }

        public string BinFolderInOriginalInstallLocation()
        {
            return Path.Combine(this.InstallLocation, @"cet.runtime\bin");
        }

        /// <summary>
        /// Prefers the newest patched runtime bin folder and falls back to the original install's
        /// cet.runtime\bin when none qualifies.
        /// </summary>
        public string FindLatestRuntimeBinFolder()
        {
            string result = this.FindUpdatedRuntimeBinFolderIfAny();
            if (string.IsNullOrEmpty(result))
            {
                result = this.BinFolderInOriginalInstallLocation();
            }
            return result;
        }

        /// <summary>
        /// Scans &lt;writeFolder&gt;\#sub\&lt;patch&gt;\Installed_*\cet.runtime*\bin and returns
        /// the qualifying bin folder that sorts last, or null when none does.
        /// </summary>
        public string FindUpdatedRuntimeBinFolderIfAny()
        {
            var startupArgs = this.GetStartupArguments();
            if (startupArgs != null)
            {
                List<string> runtimeBinFolders = new List<string>();

                string writeFolder = startupArgs.GetWriteFolder();
                if (!string.IsNullOrEmpty(writeFolder) && Directory.Exists(writeFolder))
                {
                    // A missing write folder or #sub folder leaves the list empty, so the method
                    // returns null.
                    string subDir = Path.Combine(writeFolder, "#sub");
                    if (Directory.Exists(subDir))
                    {
                        string[] subDirs = Directory.GetDirectories(subDir);
                        foreach (string potentialPatchInstanceFolder in subDirs)
                        {
                            // The three markers are tested as directories, not files, and an
                            // _installFailed marker disqualifies the patch even when
                            // _installCompleted is present.
                            if (Directory.Exists(Path.Combine(potentialPatchInstanceFolder, "_installCompleted"))
                                && (!Directory.Exists(Path.Combine(potentialPatchInstanceFolder, "_pending")))
                                    && (!Directory.Exists(Path.Combine(potentialPatchInstanceFolder, "_installFailed"))))
                            {
                                // This patch successfully installed and is not pending, find any runtimes that it has installed
                                string[] installedDirs = Directory.GetDirectories(potentialPatchInstanceFolder, "Installed_*");
                                foreach (string installedDir in installedDirs)
                                {
                                    var cetRuntimeDirs = Directory.GetDirectories(installedDir, "cet.runtime*");
                                    foreach (var cetRuntimeDir in cetRuntimeDirs)
                                    {
                                        var binFolder = Path.Combine(cetRuntimeDir, "bin");
                                        if (!File.Exists(Path.Combine(binFolder, "CETHelper.exe"))
                                            || !File.Exists(Path.Combine(binFolder, @"win64\_cvm.dll")))
                                        {
                                            // A runtime folder missing either required file is
                                            // skipped, and the scan carries on.
                                            continue;
                                        }
                                        runtimeBinFolders.Add(binFolder);
                                    }
                                }
                            }
                            
                        }
                    }
                }
                
                // The order is textual, not numeric, and compares whole paths, so the patch folder
                // name decides first; for example, Installed_2 sorts after Installed_10 because
                // '2' is greater than '1'.
                runtimeBinFolders.Sort();
                if (runtimeBinFolders.Count > 0)
                {
                    return runtimeBinFolders[runtimeBinFolders.Count - 1];
                }
            }
            return null;
        }

        /// <summary>
        /// Starts from freshly built defaults, then copies in the on-disk settings loaded with
        /// true, then those loaded with false, each only if it loaded. The result is never null,
        /// even when nothing is on disk.
        /// </summary>
        public CETStartupArguments GetStartupArguments()
        {
            CETStartupArguments userStartupArgs = CETStartupArguments.LoadFromDisk(this, true);
            CETStartupArguments sharedStartupArgs = CETStartupArguments.LoadFromDisk(this, false);
            CETStartupArguments result = new CETStartupArguments(this);
            if (userStartupArgs != null)
            {
                result.CopySettingsFrom(userStartupArgs, true);
            }
            if (sharedStartupArgs != null)
            {
                result.CopySettingsFrom(sharedStartupArgs, true);
            }
            return result;
        }

        /// <summary>
        /// Prepares the merged startup arguments and joins them with the caller's extra arguments
        /// into one command line. The process starts without the shell from CETLaunch.exe in the
        /// original install, not from a patched runtime, and is not waited for.
        /// </summary>
        public void LaunchCETDesigner(IEnumerable<string> launchArgs = null)
        {
            var startupArgs = this.GetStartupArguments();
            startupArgs.PrepareForLaunch();
            var startInfo = new ProcessStartInfo
            {
                FileName = this.OldLaunchCETDesignerPath,
                Arguments = startupArgs.GetCommandLineArgs(launchArgs),
                WorkingDirectory = this.LaunchCETDesignerWorkingDir,
                UseShellExecute = false,
            };
            // A failed process start throws to the caller.
            Process.Start(startInfo);
        }

        /// <summary>
        /// True only when all three shortcut files exist; the Start menu folder itself is not
        /// checked on its own.
        /// </summary>
        public bool AllShortcutsExist()
        {
            foreach (ShortcutData shortcut in this.GetAllShortcuts())
            {
                if (!File.Exists(shortcut.ShortcutFilePath))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Always three entries in a fixed order (desktop, Start menu, recovery); AllShortcutsExist
        /// and DeleteAllShortcuts both walk this list.
        /// </summary>
        public List<ShortcutData> GetAllShortcuts()
        {
            var result = new List<ShortcutData>();
            result.Add(GetDesktopShortcut());
            result.Add(GetStartMenuShortcut());
            result.Add(GetRecoveryShortcut());
            return result;
        }

        public ShortcutData GetDesktopShortcut()
        {
            return new ShortcutData
            {
                ShortcutFilePath = this.DesktopShortcutFilePath,
                TargetFilePath = this.OldLaunchCETDesignerPath,
                Arguments = this.LaunchCETDesignerArgs,
                WorkingDirectory = this.LaunchCETDesignerWorkingDir,
            };
        }

        /// <summary>
        /// Same target, arguments and working directory as the desktop shortcut; only the .lnk
        /// location differs.
        /// </summary>
        public ShortcutData GetStartMenuShortcut()
        {
            return new ShortcutData
            {
                ShortcutFilePath = this.StartMenuShortcutFilePath,
                TargetFilePath = this.OldLaunchCETDesignerPath,
                Arguments = this.LaunchCETDesignerArgs,
                WorkingDirectory = this.LaunchCETDesignerWorkingDir
            };

        }

        /// <summary>
        /// Points at CETHelper.exe in the original install instead of the designer launcher, and
        /// passes the install GUID.
        /// </summary>
        public ShortcutData GetRecoveryShortcut()
        {
            return new ShortcutData
            {
                ShortcutFilePath = this.StartMenuRecoveryShortcutFilePath,
                TargetFilePath = this.LaunchCETHelperPath,
                Arguments = this.LaunchCETHelperArgs,
                WorkingDirectory = this.LaunchCETHelperWorkingDir
            };

        }

        /// <summary>
        /// For example, VersionID 15.0 gives &lt;all-users desktop&gt;\CET 15.0.lnk. Two instances
        /// with the same VersionID therefore share one path.
        /// </summary>
        [Browsable(false)]
        public string DesktopShortcutFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), $"CET {this.VersionID}.lnk");
            }
        }

        /// <summary>
        /// A per-version folder under the all-users Programs menu that holds both Start menu
        /// shortcuts; DeleteAllShortcuts removes it whole.
        /// </summary>
        [Browsable(false)]
        public string StartMenuShortcutDir
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), $"CET {this.VersionID}");
            }
        }

        [Browsable(false)]
        public string StartMenuShortcutFilePath
        {
            get
            {
                return Path.Combine(this.StartMenuShortcutDir, $"CET {this.VersionID}.lnk");
            }
        }
        [Browsable(false)]
        public string StartMenuRecoveryShortcutFilePath
        {
            get
            {
                return Path.Combine(this.StartMenuShortcutDir, $"CET (clean start or recover) {this.VersionID}.lnk");
            }
        }

        [Browsable(false)]
        public string InstalledRuntimeBinFolder
        {
            get
            {
                return Path.Combine(this.InstallLocation, @"cet.runtime\bin");
            }
        }
        [Browsable(false)]
        public string NewLaunchCETDesignerPath
        {
            get
            {
                return Path.Combine(this.InstalledRuntimeBinFolder, "CETLauncher.exe");
            }
        }
        /// <summary>
        /// The target of both designer shortcuts and of LaunchCETDesigner.
        /// </summary>
        [Browsable(false)]
        public string OldLaunchCETDesignerPath
        {
            get
            {
                return Path.Combine(this.InstalledRuntimeBinFolder, "CETLaunch.exe");
            }
        }
        /// <summary>
        /// $CM_HOME is passed on as literal text; nothing in this class expands it.
        /// </summary>
        [Browsable(false)]
        public string LaunchCETDesignerArgs
        {
            get
            {
                return "/exec \"$CM_HOME/cet/runtime/boot/boot.cm\" /prop launch cet.designer";
            }
        }
        /// <summary>
        /// Resolves to the bin folder that contains CETLaunch.exe.
        /// </summary>
        [Browsable(false)]
        public string LaunchCETDesignerWorkingDir
        {
            get
            {
                return Path.GetDirectoryName(this.OldLaunchCETDesignerPath);
            }
        }

        [Browsable(false)]
        public string LaunchCETHelperPath
        {
            get
            {
                return Path.Combine(this.InstallLocation, @"cet.runtime\bin\CETHelper.exe");
            }
        }
        /// <summary>
        /// For example, GUID {ABC} gives the text /installId = {ABC}, spaces included.
        /// </summary>
        [Browsable(false)]
        public string LaunchCETHelperArgs
        {
            get
            {
                return $"/installId = {this.InstallGuid}";
            }
        }
        [Browsable(false)]
        public string LaunchCETHelperWorkingDir
        {
            get
            {
                return Path.GetDirectoryName(this.LaunchCETHelperPath);
            }
        }

        /// <summary>
        /// True when CETLauncher.exe exists in the original install's cet.runtime\bin.
        /// </summary>
        [Browsable(false)]
        public bool WasInstalledWithNewLauncher
        {
            get
            {
                string newLauncherPath = this.NewLaunchCETDesignerPath;
                if (!string.IsNullOrEmpty(newLauncherPath) && File.Exists(newLauncherPath))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Scans HKLM in the 32-bit view and then the 64-bit view, each under the CET and CET
        /// Designer product keys, and takes each subkey name of InstalledVersions as an install
        /// GUID. Nothing removes entries found under more than one view or product key.
        /// </summary>
        public static List<InstalledInstance> ReadInstalledInstancesFromRegistry(string filterByVersionId = null)
        {
            var foundInstalledVersions = new List<InstalledInstance>();

            var regKeys = new RegistryKey[]
            {
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32),
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64),
            };
            foreach (var regKey in regKeys)
            {
                var programNames = new string[] { "CET", "CET Designer" };
                foreach (var programName in programNames)
                {
                    string installedVersionsRegKeyPath = $@"SOFTWARE\Configura\{programName}\InstalledVersions";
                    using (var installVersionsKey = regKey.OpenSubKey(installedVersionsRegKeyPath, false))
                    {
                        if (installVersionsKey != null)
                        {
                            foreach (var installGuid in installVersionsKey.GetSubKeyNames())
                            {
                                using (var versionKey = installVersionsKey.OpenSubKey(installGuid, false))
                                {
                                    if (versionKey != null)
                                    {
                                        // A missing value becomes an empty string instead of null,
                                        // so ToLower and Path.Combine later get text.
                                        string versionId = (versionKey.GetValue("VersionID") ?? "").ToString();
                                        string installLocation = (versionKey.GetValue("InstallLocation") ?? "").ToString();
                                        var installedInstance = new InstalledInstance(versionId, installGuid, installLocation);
                                        // The match ignores case by lower-casing both sides, so
                                        // CET 15 matches cet 15. A null or empty filter keeps
                                        // every entry, including entries with an empty VersionID.
                                        if (string.IsNullOrEmpty(filterByVersionId) || (versionId.ToLower() == filterByVersionId.ToLower()))
                                        {
                                            foundInstalledVersions.Add(installedInstance);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return foundInstalledVersions;
        }

        /// <summary>
        /// Returns the first match in scan order (32-bit view before 64-bit, CET before CET
        /// Designer), or null. A null or empty versionId filters nothing, so the first registered
        /// install is returned.
        /// </summary>
        public static InstalledInstance GetByVersionId(string versionId)
        {
            var installedInstances = ReadInstalledInstancesFromRegistry(versionId);
            foreach (InstalledInstance installedInstance in installedInstances)
            {
                return installedInstance;
            }
            return null;
        }

        public static string GetCurrentVersionId()
        {
            // CodeBase is a file URI; LocalPath turns it into a file system path, and the slashes
            // are normalised to backslashes for the prefix and index tests below.
            var exePath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath.Replace('/', '\\');

            // Look for scenario: unpacked launcher in user profile
            var userProfileDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CET Data").Replace('/', '\\');
            string runtimeBinFolder = @"\cet.runtime\bin";
            // For example, <LocalAppData>\CET Data\15.0\bin\CETLauncher.exe gives the relative
            // path 15.0\bin\CETLauncher.exe, and the text before its first backslash, 15.0, is
            // returned. If the relative path is empty, the method falls through to return null.
            if (exePath.StartsWith(userProfileDataDir, StringComparison.InvariantCultureIgnoreCase))
            {
                string relativePath = exePath.Substring(userProfileDataDir.Length).TrimStart('\\');
                if (!string.IsNullOrEmpty(relativePath))
                {
                    return relativePath.Substring(0, relativePath.IndexOf('\\'));
                }
            }
            else
            {
                // Look for scenario: running from installed runtime

                var runtimeBinIndex = exePath.IndexOf(runtimeBinFolder);
                // For example, C:\Program Files\CET\15.0\cet.runtime\bin\x.exe cuts to C:\Program
                // Files\CET\15.0, whose last name 15.0 is returned. This search is case-sensitive,
                // unlike the prefix test above.
                if (runtimeBinIndex >= 0)
                {
                    var origInstallDir = exePath.Substring(0, runtimeBinIndex).TrimEnd('\\');
                    return Path.GetFileName(origInstallDir);
                }

                // Try to guess at the known layout
                var testPath = Path.GetDirectoryName(exePath);
                // Run loop to strip off the ending known suffixes
                int current = 0;
                // Climbs past at most four folders named win64, bin, cet.runtime or Application
                // and returns the first other folder name. For example, ...\15.0\Application\bin
                // skips bin, then Application, and returns 15.0. Four known names in a row end the
                // loop and give null.
                while (current < 4)
                {
                    string currentName = Path.GetFileName(testPath);
                    switch (currentName)
                    {
                        case "win64":
                        case "bin":
                        case "cet.runtime":
                        case "Application":
                            testPath = Path.GetDirectoryName(testPath);
                            break;
                        default:
                            return currentName;
                    }
                    ++current;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches &lt;runtimeDir&gt;\cet\runtime\extension.xml line by line without an XML
        /// parser. It returns the text between &lt;version&gt; and the next '&lt;' on the same
        /// line; for example, &lt;version&gt;15.0.1&lt;/version&gt; gives 15.0.1. A &lt;version&gt;
        /// line with no later '&lt;' is skipped, and a missing file or no match returns an empty
        /// string.
        /// </summary>
        public static string GetVersionFromRuntimeDir(string runtimeDir)
        {
            string extensionXmlFile = Path.Combine(runtimeDir, @"cet\runtime\extension.xml");
            if (File.Exists(extensionXmlFile))
            {
                var lines = File.ReadAllLines(extensionXmlFile);
                string match = "<version>";
                foreach (string line in lines)
                {
                    if (line.Contains(match))
                    {
                        string temp = line.Substring(line.IndexOf(match) + match.Length);
                        if (temp.Contains("<"))
                        {
                            temp = temp.Substring(0, temp.IndexOf('<'));
                            return temp;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// When no version id can be derived, the null goes to GetByVersionId unfiltered, which
        /// then returns the first registered install, if there is one.
        /// </summary>
        public static InstalledInstance GetCurrent()
        {
            return GetByVersionId(GetCurrentVersionId());
        }

    }
}
