/*
 * Represents one Installed_* session folder under an install root and treats each immediate
 * subfolder as an installed extension. GetAllExtensions returns those extensions so the root can
 * concatenate them.
 */
using System.Collections.Generic;
using System.IO;

namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    public class InstallSessionFolder : FolderItem
    {
        public InstallRootFolder InstallRootFolder { get; private set; }
        public List<InstalledExtensionFolder> ExtensionFolders { get; private set; }

        public string InstallSessionId
        {
            get
            {
                return Path.GetFileName(this.FolderPath);
            }
        }

        public InstallSessionFolder(string folder, InstallRootFolder parent)
            : base(folder) 
        {
            // The parent must be set before Refresh, because each new InstalledExtensionFolder
            // reaches the root through this session to register its redir folders.
            this.InstallRootFolder = parent;
            Refresh();
        }

        public override void Refresh()
        {
            // Extension Folders...
            List<InstalledExtensionFolder> exFolders = new List<InstalledExtensionFolder>();
            // A missing session folder yields an empty list rather than an exception.
            if (Directory.Exists(FolderPath))
            {
                foreach (string exFolder in Directory.GetDirectories(FolderPath))
                {
                    exFolders.Add(new InstalledExtensionFolder(exFolder, this));
                }
            }
            // The list is replaced, not cleared, so callers holding the old list keep the earlier
            // results.
            ExtensionFolders = exFolders;
        }

        public override List<InstalledExtensionFolder> GetAllExtensions()
        {
            List<InstalledExtensionFolder> extensions = new List<InstalledExtensionFolder>();
            foreach (InstalledExtensionFolder exFolder in ExtensionFolders)
            {
                extensions.AddRange(exFolder.GetAllExtensions());
            }
            return extensions;
        }
    }
}
