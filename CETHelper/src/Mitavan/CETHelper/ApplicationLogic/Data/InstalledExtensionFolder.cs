/*
 * Represents one installed extension folder. It parses the folder name into package and version,
 * and links any _See_InstalledData_ marker subfolder to the matching redir folder under the root's
 * InstalledData. It is the leaf of the folder chain, so GetAllExtensions returns only itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    public class InstalledExtensionFolder : FolderItem
    {
        public InstallSessionFolder InstallSessionFolder { get; private set; }
        public InstalledExtensionRedirFolder RedirFolder { get; private set; }

        public string ExtMainPackage { get; private set; }
        public string ExtVersion { get; private set; }

        public InstalledExtensionFolder(string folder, InstallSessionFolder parent)
            : base(folder)
        {
            this.InstallSessionFolder = parent;

            Refresh();
        }

        public override void Refresh()
        {
            // e.g. Folders like "XX-SampleAssets.XX-101_SampleMaterials.0.0.1.2-win64"
            string foldername = Path.GetFileName(FolderPath);
            if (!String.IsNullOrEmpty(foldername))
            {
                // Create a regex that finds the pertinent components.
                Regex re = new Regex(@"(.+)[.]([0-9]+[.][0-9]+[.][0-9]+[.][0-9]+)[-]win[0-9]+");
                Match m = re.Match(foldername);
                if ((m != null) && (m.Groups.Count >= 2))
                {
                    ExtMainPackage = m.Groups[1].Value;
                    ExtVersion = m.Groups[2].Value;
                }
            }

            // Extension Redir Folders...
            if (Directory.Exists(FolderPath))
            {
                // For a marker folder _See_InstalledData_abc, the name passed on is abc, and the
                // root looks for InstalledData\abc under its own path.
                foreach (string redirFolder in Directory.GetDirectories(FolderPath, redirFolderPrefix + "*"))
                {
                    string redirFolderName = Path.GetFileName(redirFolder);
                    if (redirFolderName.StartsWith(redirFolderPrefix))
                    {
                        // Replace strips every occurrence of the prefix, not only the leading one.
                        redirFolderName = redirFolderName.Replace(redirFolderPrefix, "");
                        if (InstallSessionFolder != null)
                        {
                            if (InstallSessionFolder.InstallRootFolder != null)
                            {
                                // AddRedirFolder returns null when that InstalledData folder does
                                // not exist. With several marker folders, the last one processed
                                // decides RedirFolder.
                                RedirFolder = InstallSessionFolder.InstallRootFolder.AddRedirFolder(redirFolderName, this);
                            }
                        }
                    }
                }
            }

        }

        public override List<InstalledExtensionFolder> GetAllExtensions()
        {
            List<InstalledExtensionFolder> extensions = new List<InstalledExtensionFolder>();
            extensions.Add(this);

            return extensions;
        }

        static string redirFolderPrefix = "_See_InstalledData_";
    }
}
