using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    /// <summary>
    /// One install root (main or bgInstall) holding its status markers, snapshot, sessions and
    /// redir folders.
    /// </summary>
    public class InstallRootFolder : FolderItem
    {
        /// <summary>
        /// List of installed sessions in this root folder.  Normally one folder.
        /// </summary>
        public List<InstallSessionFolder> InstallSessions { get; private set; }

        /// <summary>
        /// Key is the redir folder name (not the full path); value is the folder item object.
        /// </summary>
        public Dictionary<string, InstalledExtensionRedirFolder> RedirFolders { get; private set; }

        /// <summary>
        /// Installed snapshot, if any.  The main root folder should always include a snapshot,
        /// whereas the other background-install folders may or may not have one.
        /// </summary>
        public InstalledSnapshot Snapshot { get; set; }

        /// <summary>
        /// Get a string which identifies the Background Installationi ID, for display purposes.  
        /// (E.g. "bgInstall2cc868a21a314649bd3d4b9c6c91b88b.")  
        /// </summary>
        public string BgInstallId
        {
            get
            {
                // Any path containing "#sub" counts as a background install, the same test
                // IsBgInstall uses.
                if (FolderPath.Contains("#sub"))
                {
                    return Path.GetFileName(FolderPath);
                }
                else
                {
                    return "Initial State (nothing background-installed)";
                }
            }
        }

        /// <summary>
        /// Gets whether this root folder is a background install or not; ergo if it starts with #sub.
        /// </summary>
        public bool IsBgInstall { get; private set; }

        /// <summary>
        /// Gets whether this Root Folder has a "_pending" state.
        /// </summary>
        public bool IsPending { get; private set; }

        /// <summary>
        /// Gets whether this root folder has an install failure state.
        /// </summary>
        public bool IsInstallFailed { get; private set; }

        /// <summary>
        /// Gets whether install of the associated folder has finished successfully; also true by default
        /// for the main folder, but only true for specific directory in background log case.
        /// </summary>
        public bool IsInstalledFinished { get; private set; }

        /// <summary>
        /// Gets whether this Root Item has any snapshots or not.
        /// </summary>
        public bool HasSnapshot
        {
            get
            {
                return Snapshot != null;
            }
        }

        /// <summary>
        /// Get whether the snapshot is currently used.
        /// </summary>
        public bool IsSnapshotUsed
        {
            get
            {
                // The main root is never pending or failed, so it is used whenever it has a
                // snapshot.
                return HasSnapshot && IsInstalledFinished && !IsInstallFailed && !IsPending;
            }
        }

        /// <summary>
        /// Get whether the extensions in this root folder are the ones currently being used.
        /// </summary>
        public bool IsExtensionsUsed { get; set; }

        public InstallRootFolder(string folder) 
            : base(folder) 
        {
            RedirFolders = new Dictionary<string, InstalledExtensionRedirFolder>();
            // RedirFolders must exist before Refresh, because building the sessions registers
            // redir folders.
            Refresh();
        }

        // Returns the pending folder reference.
        string pendingDir
        {
            get
            {
                // The marker folder's existence alone is the pending flag.
                return Path.Combine(FolderPath, "_pending");
            }
        }

        /// <summary>
        /// Set this item to be "pending" if it isn't already.
        /// </summary>
        public void SetPending()
        {
            if (!Directory.Exists(pendingDir))
            {
                // Creating a folder that already exists is harmless, so repeated calls are fine.
                Directory.CreateDirectory(pendingDir);
            }
        }

        /// <summary>
        /// Remove the "pending" status for this item.
        /// </summary>
        public void RemovePending()
        {
            if (Directory.Exists(pendingDir))
            {
                // Directory.Delete without recursion throws if _pending is not empty.
                Directory.Delete(pendingDir);
            }
        }


        /// <summary>
        /// Method to refresh the binding of this folder item with its subitems after any changes or 
        /// deletions of folders.
        /// </summary>
        public override void Refresh()
        {
            // Status flags are re-read from marker folders only for background installs; the main
            // root is always finished.
            IsBgInstall = FolderPath.Contains("#sub");
            if (IsBgInstall)
            {
                // Flags do not change until Refresh runs again, even after SetPending or
                // RemovePending.
                IsPending = Directory.Exists(Path.Combine(FolderPath, "_pending"));
                IsInstallFailed = Directory.Exists(Path.Combine(FolderPath, "_installFailed"));
                IsInstalledFinished = Directory.Exists(Path.Combine(FolderPath, "_installCompleted"));
            }
            else
            {
                IsInstalledFinished = true;
            }

            // Find the snapshot folder, if any.
            findSnapshot();

            // Install Session Folders, which register the redir folders anew...
            RedirFolders.Clear();
            List<InstallSessionFolder> sessions = new List<InstallSessionFolder>();
            if (Directory.Exists(FolderPath))
            {
                // "Installed_*." with a trailing dot matches session folders that have no
                // extension.
                foreach (string session in Directory.GetDirectories(FolderPath, "Installed_*."))
                {
                    sessions.Add(new InstallSessionFolder(session, this));
                }
            }
            // The list is swapped in whole, not edited in place.
            InstallSessions = sessions;
        }

        void findSnapshot()
        {
            // Cleared first so a deleted snapshot does not survive a refresh.
            Snapshot = null;

            if (Directory.Exists(Path.Combine(FolderPath, "data")))
            {
                foreach (string snapGuidFolder in Directory.GetDirectories(Path.Combine(FolderPath, "data"), "ddb_*"))
                {
                    foreach (string winData in Directory.GetDirectories(snapGuidFolder, "win*"))
                    {
                        Snapshot = new InstalledSnapshot(winData, this);
                    }

                }
            }
        }

        string getInstallRedirFolderPath(string redirFolderName)
        {
            return Path.Combine(FolderPath, @"InstalledData\" + redirFolderName);
        }

        /// <summary>
        /// Get the path to a redir installed data folder.  This is where the actual
        /// InstallData for each extension is stored if bgInstall is enabled.
        /// </summary>
        public InstalledExtensionRedirFolder AddRedirFolder(string redirFolderName, InstalledExtensionFolder exFolder)
        {
            string path = getInstallRedirFolderPath(redirFolderName);
            if (Directory.Exists(path))
            {
                InstalledExtensionRedirFolder redirItem = new InstalledExtensionRedirFolder(path, exFolder);
                // The indexer alone would cover both branches; either way a later extension
                // replaces an earlier one under the same name.
                if (RedirFolders.ContainsKey(redirFolderName))
                {
                    RedirFolders[redirFolderName] = redirItem;
                }
                else
                {
                    RedirFolders.Add(redirFolderName, redirItem);
                }
                return redirItem;
            }
            else
            {
                return null;
            }
        }

        public override List<InstalledExtensionFolder> GetAllExtensions()
        {
            List<InstalledExtensionFolder> extensions = new List<InstalledExtensionFolder>();
            foreach (InstallSessionFolder isf in InstallSessions)
            {
                extensions.AddRange(isf.GetAllExtensions());
            }
            return extensions;
        }
    }
}
