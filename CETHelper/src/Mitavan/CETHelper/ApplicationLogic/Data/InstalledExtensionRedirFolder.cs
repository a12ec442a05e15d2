namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    /// <summary>
    /// This class represents a redirect folder that corresponds uniquely with
    /// an extension folder, because of the nature of CET's bgInstall folder
    /// storing it's InstallData in a different folder, _SEE_InstalledData_&lt;dynhash&gt;.
    /// </summary>
    public class InstalledExtensionRedirFolder : FolderItem
    {
        /// <summary>
        /// Get the parent folder that owns this redir folder.
        /// </summary>
        public InstalledExtensionFolder ExtensionFolder { get; private set; }

        /// <summary>
        /// The redir folder keeps a back-reference to the extension that points at it.
        /// </summary>
        public InstalledExtensionRedirFolder(string folder, 
            InstalledExtensionFolder exFolder) : 
            base(folder) 
        {
            this.ExtensionFolder = exFolder;
        }

        
    }
}
