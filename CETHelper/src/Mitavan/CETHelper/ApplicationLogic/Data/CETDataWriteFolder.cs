/*
 * Models one CET data write folder as a tree of install roots: the folder itself plus each
 * bgInstall* folder under its #sub subfolder. Refresh rebuilds that root list, gathers each root's
 * snapshot and marks which roots' extensions count. GetAllExtensions flattens extensions from
 * every root, going down through the session and extension levels.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    public class CETDataWriteFolder : FolderItem
    {
        public List<InstallRootFolder> InstallRootFolders { get; private set; }
        public List<InstalledSnapshot> Snapshots { get; private set; }
        public InstalledSnapshot CurrentlyUsedSnapshot { get; private set; }

        /// <summary>
        /// The last path segment of FolderPath; a path ending in a separator would make it an empty
        /// string.
        /// </summary>
        public string VersionId
        {
            get
            {
                return Path.GetFileName(this.FolderPath);
            }
        }

        public string Label { get; set; }

        public CETDataWriteFolder(string writeFolder, string label=null)
            : base(writeFolder)
        {
            Label = label;
            // Both lists must exist before Refresh runs, because Refresh calls Snapshots.Clear()
            // instead of replacing that list.
            InstallRootFolders = new List<InstallRootFolder>();
            Snapshots = new List<InstalledSnapshot>();
            Refresh();
        }

        public override void Refresh()
        {
            List<InstallRootFolder> rootFolders = new List<InstallRootFolder>();
            rootFolders.Add(new InstallRootFolder(FolderPath));  // Main root folder.

            string subfolder = Path.Combine(FolderPath, "#sub");
            if (Directory.Exists(subfolder))
            {
                foreach (string subRootFolder in Directory.GetDirectories(subfolder, "bgInstall*."))
                {
                    rootFolders.Add(new InstallRootFolder(subRootFolder));
                }
            }

            InstallRootFolders = rootFolders;

            // Collect the snapshots for this and find the one currently used.
            CurrentlyUsedSnapshot = null;
            Snapshots.Clear();
            List<InstallRootFolder> rootFoldersWithoutSnapshot = new List<InstallRootFolder>();
            // Roots are scanned in list order, main root first. If several snapshots count as
            // used, the last one scanned becomes CurrentlyUsedSnapshot.
            foreach (InstallRootFolder irf in InstallRootFolders)
            {
                // Every root since the previous snapshot-bearing root, this one included, stays in
                // this list until a snapshot closes the run. Example with [main, used snapshot; A,
                // no snapshot; B, unused snapshot]: main stays true and clears the list, then A
                // and B are both reset to false when B is reached.
                rootFoldersWithoutSnapshot.Add(irf);

                irf.IsExtensionsUsed = true;    // Tentative

                if (irf.HasSnapshot)
                {
                    Snapshots.Add(irf.Snapshot);

                    if (irf.IsSnapshotUsed)
                    {
                        CurrentlyUsedSnapshot = irf.Snapshot;
                    }
                    else
                    {
                        // This means re-install at this point (either failed, pending...).
                        // Then we can't use the already-found extension folders for snapshots
                        // from previous installed extensions, e.g. CL01.

                        // Re-set the prior rootFoldersWithoutSnapshot to not be contributors
                        // to the list of extensions.
                        foreach (InstallRootFolder irf2 in rootFoldersWithoutSnapshot)
                        {
                            irf2.IsExtensionsUsed = false;
                        }
                    }
                    // Clearing starts a new run, so an unused snapshot only disqualifies roots
                    // back to the nearest earlier snapshot. Roots after the last snapshot keep
                    // IsExtensionsUsed true.
                    rootFoldersWithoutSnapshot.Clear();
                }
            }
        }

        /// <summary>
        /// Concatenates extensions from every root, including roots whose IsExtensionsUsed is
        /// false.
        /// </summary>
        public override List<InstalledExtensionFolder> GetAllExtensions()
        {
            List<InstalledExtensionFolder> extensions = new List<InstalledExtensionFolder>();
            foreach (InstallRootFolder irf in InstallRootFolders)
            {
                extensions.AddRange(irf.GetAllExtensions());
            }

            return extensions;
        }
    }
}
