namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    /// <summary>
    /// Container to reference an installed snapshot by listing its parent InstalledRootFolder, since
    /// the snapshot itself resides within the InstallRootFolder under data\ddb_...\win...
    /// </summary>
    public class InstalledSnapshot : FolderItem
    {
        public InstallRootFolder RootFolder { get; private set; }
        /// <summary>
        /// The folder is the win* data folder; pending state lives on the root folder instead.
        /// </summary>
        public InstalledSnapshot(string folder, InstallRootFolder rootFolder) : base(folder) 
        {
            RootFolder = rootFolder;
        }

        /// <summary>
        /// Set the associated Root Folder for this snapshot as _pending, applied to its owner
        /// extension.
        /// </summary>
        public void SetPending()
        {
            // Creates the root's _pending folder, which excludes the snapshot from use on the next
            // refresh.
            RootFolder.SetPending();
        }

        /// <summary>
        /// Remove the [pending] status for the Extensions.
        /// </summary>
        public void RemovePending()
        {
            RootFolder.RemovePending();
        }
    }
}
