using System.Collections.Generic;
using System.IO;
using System.Data;

namespace Mitavan.CETHelper.ApplicationLogic.Data
{
    /// <summary>
    /// A FolderItem points to a folder, and can return the changes relevant to that folder specifically.  Other
    /// FolderItem-derived sub-class objects can re-conduct the refresh operations to link further down the chain
    /// of command, if more detail is needed.
    /// </summary>
    public class FolderItem
    {
        public string FolderPath { get; set; }
        public FolderItem(string folderPath)
        {
            FolderPath = folderPath;
        }

        /// <summary>
        /// Perform a refresh of the object and its child folders.
        /// </summary>
        public virtual void Refresh() { }

        /// <summary>
        /// Base items hold no extensions; subclasses override this to walk their children.
        /// </summary>
        public virtual List<InstalledExtensionFolder> GetAllExtensions()
        {
            return new List<InstalledExtensionFolder>();
        }

        /// <summary>
        /// Builds one row per extension for display; every column is a string.
        /// </summary>
        public DataTable GetExtensionDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ExtMainPackage");
            dt.Columns.Add("ExtVersion");
            dt.Columns.Add("ExtDataFolder");
            dt.Columns.Add("InstallSession");

            foreach (InstalledExtensionFolder ief in GetAllExtensions())
            {
                DataRow row = dt.NewRow();
                row["ExtMainPackage"] = ief.ExtMainPackage;
                row["ExtVersion"] = ief.ExtVersion;
                // A redirected install shows the redir folder, where the data really lives.
                if (ief.RedirFolder != null)
                {
                    row["ExtDataFolder"] = ief.RedirFolder.FolderPath;
                }
                else
                {
                    row["ExtDataFolder"] = ief.FolderPath;
                }

                if (ief.InstallSessionFolder != null)
                {
                    // This column stays DBNull when there is no session folder.
                    row["InstallSession"] = Path.GetFileName(ief.InstallSessionFolder.FolderPath);
                }




                dt.Rows.Add(row);
            }


            return dt;
        }
    }
}
