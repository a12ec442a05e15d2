/*
 * Shows the data folder of one CET version as a tree and a grid. Setting VersionId picks the
 * folder from the launcher's startup arguments, or from a default under LocalApplicationData, and
 * wraps it in a CETDataWriteFolder. RefreshData then rescans that folder, rebuilds the tree,
 * reloads the grid and refreshes the property grid. Each tree node keeps its model object in Tag,
 * so selecting a node swaps currentItem and the grid's data source, and the right-click menu acts
 * on that same object. writeFolder and currentItem are shared by all handlers, so VersionId must
 * be set before RefreshData or any tree event runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Mitavan.CETHelper.ApplicationLogic.Data;
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using Mitavan.CETHelper.ApplicationLogic;
using Mitavan.Utils;

namespace Mitavan.CETHelper
{
    public partial class InstallationManagerControl : UserControl
    {
        public InstallationManagerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// RefreshData calls Refresh on this without a null check, so it must be assigned, normally
        /// through the VersionId setter, before RefreshData runs.
        /// </summary>
        public CETDataWriteFolder writeFolder { get; set; }
        /// <summary>
        /// Source of the extension grid: it starts as writeFolder and is replaced by whichever
        /// FolderItem node the user selects.
        /// </summary>
        public FolderItem currentItem { get; set; }

        private string versionId = null;
        /// <summary>
        /// Filled by the VersionId setter and replaced on every RefreshData, so after a refresh it
        /// is never null.
        /// </summary>
        private InstalledInstance installInfo;

        /// <summary>
        /// Returns either the new-style CET instance info, as written by the CET launcher,
        /// or a generated instance info resulting from scanning a version's extension folder.
        /// </summary>
        public InstalledInstance CurrentInstalledInstance
        {
            get { return this.installInfo; }
        }

        public string VersionId
        {
            get
            {
                return versionId;
            }

            set
            {
                versionId = value;
                // A null or empty id only stores the value; the previous folder, tree and install
                // info stay as they were.
                if (!string.IsNullOrEmpty(versionId))
                {
                    string location = "";
                    string path = null;
                    this.installInfo = InstalledInstance.GetByVersionId(versionId);
                    if (this.installInfo != null)
                    {
                        CETStartupArguments args = this.installInfo.GetStartupArguments();
                        if (args != null)
                        {
                            // Later assignments win, so the pre-installed root overrides the write
                            // folder. With both RedirectWriteFolder and PreInstalledRootFolder
                            // set, path becomes the pre-installed root and the label
                            // "Pre-installed extensions".
                            path = args.GetWriteFolder();
                            if (!string.IsNullOrEmpty(args.RedirectWriteFolder))
                                location = "CET Data redirected to";
                            if (!string.IsNullOrEmpty(args.PreInstalledRootFolder))
                            {
                                path = args.PreInstalledRootFolder;
                                location = "Pre-installed extensions";
                            }

                        }
                    }
                    // Fallback when no launcher record or path exists; for versionId "10.0" this
                    // gives LocalApplicationData\CET Data\10.0.
                    if(string.IsNullOrEmpty(path))
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                  "CET Data\\" + versionId);
                    writeFolder = new CETDataWriteFolder(path, location);
                    currentItem = writeFolder;
                    RefreshData();
                }
            }
        }

        public void RefreshData()
        {
            writeFolder.Refresh();
            generateTreeNode();
            loadExtensionTable();

            // Read again after the rescan. When the launcher has no record, an instance is built
            // from the resolved folder path, so the property grid always has an object to show.
            this.installInfo = InstalledInstance.GetByVersionId(VersionId) ?? new InstalledInstance(VersionId, 
                                                                                         null, this.writeFolder.FolderPath);
            // The startup arguments editor only applies to instances written by the new launcher,
            // so the button is shown only for those.
            if (!this.installInfo.WasInstalledWithNewLauncher)
            {
                this.btnStartupArguments.Hide();
            }
            else
            {
                this.btnStartupArguments.Show();
            }
            this.editInstallInfo.SelectedObject = this.installInfo;
        }

        private void loadExtensionTable()
        {
            // Throws if currentItem is null; the VersionId setter always sets it before this runs.
            gridViewExtensions.DataSource = currentItem.GetExtensionDataTable();
        }

        /// <summary>
        /// Builds root (write folder) → install root folders → optional restore point plus install
        /// sessions → extensions → optional redirect folder, and tags every node with its model
        /// object for the selection and context menu handlers.
        /// </summary>
        private void generateTreeNode()
        {
            treeView1.Nodes.Clear();
            if (writeFolder == null) return;

            string homeFolderLabel = writeFolder.FolderPath;
            if (!string.IsNullOrEmpty(writeFolder.Label))
                homeFolderLabel = writeFolder.Label + ": " + homeFolderLabel;

            TreeNode rootNode = new TreeNode(homeFolderLabel);
            setImageKey(rootNode, "homeFolder16.png");
            rootNode.SelectedImageKey = rootNode.ImageKey;
            rootNode.Tag = writeFolder;
            
            foreach (InstallRootFolder folder in writeFolder.InstallRootFolders)
            {
                TreeNode folderNode = new TreeNode(folder.BgInstallId);
                setImageKey(folderNode, "refFolder16.png");
                // The checks run in sequence, so text suffixes add up while the colour is
                // overwritten. A folder that is pending, failed and not finished reads "…
                // pending/not used [failed] [not completed]" and ends up Blue.
                if (folder.IsPending || !folder.IsExtensionsUsed)
                {
                    folderNode.Text += " pending/not used";
                    folderNode.ForeColor = Color.Gray;
                }
                if (folder.IsInstallFailed)
                {
                    folderNode.Text += " [failed]";
                    folderNode.ForeColor = Color.Red;
                }
                if (!folder.IsInstalledFinished)
                {
                    folderNode.Text += " [not completed]";
                    folderNode.ForeColor = Color.Blue;
                }
                if (folder.HasSnapshot)
                {
                    TreeNode snapshotNode = new TreeNode("Restore Point");
                    if (folder.IsSnapshotUsed)
                    {
                        snapshotNode.ForeColor = Color.DarkGreen;
                        // Compares object references, so only the exact snapshot instance held by
                        // writeFolder is marked as currently used.
                        if (folder.Snapshot == writeFolder.CurrentlyUsedSnapshot)
                        {
                            snapshotNode.BackColor = Color.DarkGreen;
                            snapshotNode.ForeColor = Color.White;
                            snapshotNode.Text = "Currently Used " + snapshotNode.Text;
                        }
                    }
                    else
                    {
                        snapshotNode.ForeColor = Color.Gray;
                    }
                    snapshotNode.Tag = folder.Snapshot;
                    setImageKey(snapshotNode, "greenDownArrow.png");
                    folderNode.Nodes.Add(snapshotNode);
                }
                folderNode.Tag = folder;
                foreach (InstallSessionFolder session in folder.InstallSessions)
                {
                    TreeNode sessionNode = new 
                         TreeNode(session.InstallSessionId + " (" + session.ExtensionFolders.Count + " extensions)");
                    setImageKey(sessionNode, "extFolder16.png");
                    sessionNode.Tag = session;
                    // Sessions and their extensions copy the folder's final colour, so a greyed or
                    // failed root greys or reddens its whole subtree.
                    sessionNode.ForeColor = folderNode.ForeColor;
                    foreach (InstalledExtensionFolder ext in session.ExtensionFolders)
                    {
                        TreeNode extNode = new TreeNode(ext.ExtMainPackage + " " + ext.ExtVersion);
                        setImageKey(extNode, "extfile.png");
                        extNode.Tag = ext;
                        extNode.ForeColor = sessionNode.ForeColor;
                        if (ext.RedirFolder != null)
                        {
                            InstalledExtensionRedirFolder redirFolder = ext.RedirFolder;
                            TreeNode redirNode = new TreeNode(Path.GetFileName(redirFolder.FolderPath));
                            redirNode.Tag = redirFolder;
                            setImageKey(redirNode, "extFolder16.png");

                            extNode.Nodes.Add(redirNode);
                        }
                        sessionNode.Nodes.Add(extNode);
                    }
                    folderNode.Nodes.Add(sessionNode);
                }
                folderNode.Expand();
                rootNode.Nodes.Add(folderNode);
            }
            rootNode.Expand();
            treeView1.Nodes.Add(rootNode);
        }

        /// <summary>
        /// Uses the same key for the selected image so a node's icon does not change when it is
        /// selected.
        /// </summary>
        private void setImageKey(TreeNode node, string key)
        {
            node.ImageKey = key;
            node.SelectedImageKey = key;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void textVersionId_TextChanged(object sender, EventArgs e)
        {

        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes whose Tag is not a FolderItem leave the current grid contents in place.
            if (e.Node != null)
            {
                FolderItem item = e.Node.Tag as FolderItem;
                if (item != null)
                {
                    currentItem = item;
                    loadExtensionTable();
                }
            }
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a right click opens the menu. Explorer is offered for every node, and the
            // restore point item, followed by a separator, is offered only for snapshot nodes.
            if (e.Button == MouseButtons.Right && e.Node != null)
            {
                ContextMenu ctxMenu = new ContextMenu();

                if (e.Node.Tag is InstalledSnapshot)
                {
                    MenuItem setSnapShot = new MenuItem("Set as Active Restore Point");
                    setSnapShot.Tag = e.Node.Tag;
                    setSnapShot.Click += ItemSetActiveSnapshot_Click;
                    ctxMenu.MenuItems.Add(setSnapShot);
                    ctxMenu.MenuItems.Add("-");
                }
                MenuItem showExplorer = new MenuItem("Show in Explorer");
                showExplorer.Tag = e.Node.Tag;
                showExplorer.Click += ItemShowInExplorer_Click;
                ctxMenu.MenuItems.Add(showExplorer);

                // Cursor.Position is in screen coordinates, and ContextMenu.Show expects
                // coordinates relative to this control.
                ctxMenu.Show(this, PointToClient(Cursor.Position));
            }
        }

        /// <summary>
        /// Walks writeFolder.Snapshots in their enumeration order. Every snapshot up to and
        /// including the chosen one gets RemovePending, and every later one gets SetPending. With
        /// snapshots A, B, C and B chosen, A and B are cleared and C is set pending. The tree is
        /// then rebuilt to show the new state.
        /// </summary>
        private void ItemSetActiveSnapshot_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is MenuItem)
            {
                MenuItem item = sender as MenuItem;
                if (item != null && item.Tag is InstalledSnapshot)
                {
                    InstalledSnapshot useSnapshot = item.Tag as InstalledSnapshot;
                    bool foundSnapShot = false;
                    foreach (InstalledSnapshot snapshot in writeFolder.Snapshots)
                    {
                        if (!foundSnapShot)
                            snapshot.RemovePending();
                        else
                            snapshot.SetPending();
                        if (snapshot == useSnapshot)
                            foundSnapShot = true;
                    }
                    RefreshData();
                }
            }            
        }

        private void ItemShowInExplorer_Click(object sender, EventArgs e)
        {
            if (sender != null && sender is MenuItem)
            {
                MenuItem item = sender as MenuItem;
                // Any FolderItem tag qualifies, including the root write folder, sessions,
                // extensions and redirect folders.
                if (item != null && item.Tag is FolderItem)
                {
                    FolderItem folderItem = item.Tag as FolderItem;
                    if (!string.IsNullOrEmpty(folderItem.FolderPath) && System.IO.Directory.Exists(folderItem.FolderPath))
                    {
                        // Process.Start on a directory path opens it through the shell. A missing
                        // or empty path shows a message box instead.
                        Process.Start(folderItem.FolderPath);
                    }
                    else
                    {
                        MessageBox.Show("Folder not found: " + folderItem.FolderPath);
                    }
                }
            }            
        }

        private void btnStartupArguments_Click(object sender, EventArgs e)
        {
            StartupArgumentsEditor editor = new StartupArgumentsEditor(this.installInfo);
            if (editor.ShowDialog() == DialogResult.OK)
            {
                // Assigning the id to itself reruns the setter, so the edited startup arguments
                // decide the folder path again and a new CETDataWriteFolder and tree are built.
                this.VersionId = this.VersionId;
            }
        }

        private void btnShowDataFolder_Click(object sender, EventArgs e)
        {
            // Unlike the context menu action, this does not check that the folder exists before
            // opening it.
            if (this.writeFolder != null && 
                !string.IsNullOrEmpty(this.writeFolder.FolderPath))
            {
                Process.Start(this.writeFolder.FolderPath);
            }
        }
    }
}
