using System;
using System.Collections.Generic;
using Mitavan.CETHelper.ApplicationLogic.Data;
using System.Windows.Forms;
using System.IO;
using Mitavan.Invoker;

namespace Mitavan.CETHelper.ApplicationLogic
{
    /// <summary>
    /// Class responsible for managing the uninstall of installed CET extensions.
    /// </summary>
    class InstalledExtensionsManager
    {
        /// <summary>
        /// A string ID of the version to target when removing installed extensions.  Could be a DDB version
        /// set, like "4.9.1674-f88a94" for example.
        /// </summary>
        public string VersionID { get; set; }

        /// <summary>
        /// Get the main folder for the CET data path, containing the data in #main, #sub, etc.
        /// </summary>
        string cetDataFolder
        {
            // Each VersionID gets its own folder, so a null or empty VersionID points at the CET
            // Data root itself.
            get
            {
                // e.g. C:\Users\<user>\AppData\Local\CET Data\4.9.1674-f88a94.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    @"CET Data\" + VersionID);
            }
        }

        /// <summary>
        /// Currently returns an empty list; no folders are scanned.
        /// </summary>
        List<InstalledExtensionFolder> getAllExtensionFolders()
        {
            return new List<InstalledExtensionFolder>();
        }

        /// <summary>
        /// Currently returns an empty list; no folders are scanned.
        /// </summary>
        List<InstallSessionFolder> getAllInstallSessionDirs()
        {
            return new List<InstallSessionFolder>();
        }

        /// <summary>
        /// Currently returns an empty list; no folders are scanned.
        /// </summary>
        List<InstallRootFolder> getAllInstallRootFolders()
        {
            return new List<InstallRootFolder>();
        }




    }
}
