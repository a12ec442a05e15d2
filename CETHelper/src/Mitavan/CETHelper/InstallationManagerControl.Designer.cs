namespace Mitavan.CETHelper
{
    partial class InstallationManagerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationManagerControl));
            this.splitInstalledExtensions = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.gridViewExtensions = new System.Windows.Forms.DataGridView();
            this.colExtMainPkg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExtVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInstallSession = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colExtDataFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupInstalledExtensions = new System.Windows.Forms.GroupBox();
            this.btnDeleteShortcuts = new System.Windows.Forms.Button();
            this.btnCreateShortcuts = new System.Windows.Forms.Button();
            this.btnStartupArguments = new System.Windows.Forms.Button();
            this.editInstallInfo = new System.Windows.Forms.PropertyGrid();
            this.groupInstallInfo = new System.Windows.Forms.GroupBox();
            this.groupActions = new System.Windows.Forms.GroupBox();
            this.btnShowDataFolder = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitInstalledExtensions)).BeginInit();
            this.splitInstalledExtensions.Panel1.SuspendLayout();
            this.splitInstalledExtensions.Panel2.SuspendLayout();
            this.splitInstalledExtensions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewExtensions)).BeginInit();
            this.groupInstalledExtensions.SuspendLayout();
            this.groupInstallInfo.SuspendLayout();
            this.groupActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitInstalledExtensions
            // 
            this.splitInstalledExtensions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitInstalledExtensions.Location = new System.Drawing.Point(3, 18);
            this.splitInstalledExtensions.Name = "splitInstalledExtensions";
            // 
            // splitInstalledExtensions.Panel1
            // 
            this.splitInstalledExtensions.Panel1.Controls.Add(this.treeView1);
            // 
            // splitInstalledExtensions.Panel2
            // 
            this.splitInstalledExtensions.Panel2.Controls.Add(this.gridViewExtensions);
            this.splitInstalledExtensions.Size = new System.Drawing.Size(899, 318);
            this.splitInstalledExtensions.SplitterDistance = 316;
            this.splitInstalledExtensions.TabIndex = 11;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(316, 318);
            this.treeView1.TabIndex = 4;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.treeView1.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folderSmall16.png");
            this.imageList1.Images.SetKeyName(1, "extfile.png");
            this.imageList1.Images.SetKeyName(2, "extFolder16.png");
            this.imageList1.Images.SetKeyName(3, "homeFolder16.png");
            this.imageList1.Images.SetKeyName(4, "newExtFile16.png");
            this.imageList1.Images.SetKeyName(5, "newPkgFolder16.png");
            this.imageList1.Images.SetKeyName(6, "pkgFolder16.png");
            this.imageList1.Images.SetKeyName(7, "pkgInExtFolder16.png");
            this.imageList1.Images.SetKeyName(8, "refFolder16.png");
            this.imageList1.Images.SetKeyName(9, "greenDownArrow.png");
            // 
            // gridViewExtensions
            // 
            this.gridViewExtensions.AllowUserToAddRows = false;
            this.gridViewExtensions.AllowUserToDeleteRows = false;
            this.gridViewExtensions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridViewExtensions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colExtMainPkg,
            this.colExtVersion,
            this.colInstallSession,
            this.colExtDataFolder});
            this.gridViewExtensions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridViewExtensions.Location = new System.Drawing.Point(0, 0);
            this.gridViewExtensions.Name = "gridViewExtensions";
            this.gridViewExtensions.Size = new System.Drawing.Size(579, 318);
            this.gridViewExtensions.TabIndex = 2;
            // 
            // colExtMainPkg
            // 
            this.colExtMainPkg.DataPropertyName = "ExtMainPackage";
            this.colExtMainPkg.HeaderText = "Extension";
            this.colExtMainPkg.Name = "colExtMainPkg";
            this.colExtMainPkg.ReadOnly = true;
            this.colExtMainPkg.Width = 200;
            // 
            // colExtVersion
            // 
            this.colExtVersion.DataPropertyName = "ExtVersion";
            this.colExtVersion.HeaderText = "Version";
            this.colExtVersion.Name = "colExtVersion";
            this.colExtVersion.ReadOnly = true;
            // 
            // colInstallSession
            // 
            this.colInstallSession.DataPropertyName = "InstallSession";
            this.colInstallSession.HeaderText = "Installed at";
            this.colInstallSession.Name = "colInstallSession";
            this.colInstallSession.ReadOnly = true;
            this.colInstallSession.Width = 150;
            // 
            // colExtDataFolder
            // 
            this.colExtDataFolder.DataPropertyName = "ExtDataFolder";
            this.colExtDataFolder.HeaderText = "Data Folder";
            this.colExtDataFolder.Name = "colExtDataFolder";
            this.colExtDataFolder.ReadOnly = true;
            // 
            // groupInstalledExtensions
            // 
            this.groupInstalledExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupInstalledExtensions.Controls.Add(this.splitInstalledExtensions);
            this.groupInstalledExtensions.Location = new System.Drawing.Point(3, 176);
            this.groupInstalledExtensions.Name = "groupInstalledExtensions";
            this.groupInstalledExtensions.Size = new System.Drawing.Size(905, 339);
            this.groupInstalledExtensions.TabIndex = 12;
            this.groupInstalledExtensions.TabStop = false;
            this.groupInstalledExtensions.Text = "Installed Extensions";
            // 
            // btnDeleteShortcuts
            // 
            this.btnDeleteShortcuts.FlatAppearance.BorderSize = 0;
            this.btnDeleteShortcuts.Location = new System.Drawing.Point(6, 88);
            this.btnDeleteShortcuts.Name = "btnDeleteShortcuts";
            this.btnDeleteShortcuts.Size = new System.Drawing.Size(145, 28);
            this.btnDeleteShortcuts.TabIndex = 15;
            this.btnDeleteShortcuts.Text = "Delete Shortcuts";
            this.btnDeleteShortcuts.UseVisualStyleBackColor = true;
            this.btnDeleteShortcuts.Visible = false;
            // 
            // btnCreateShortcuts
            // 
            this.btnCreateShortcuts.FlatAppearance.BorderSize = 0;
            this.btnCreateShortcuts.Location = new System.Drawing.Point(6, 58);
            this.btnCreateShortcuts.Name = "btnCreateShortcuts";
            this.btnCreateShortcuts.Size = new System.Drawing.Size(144, 28);
            this.btnCreateShortcuts.TabIndex = 14;
            this.btnCreateShortcuts.Text = "Create Shortcuts";
            this.btnCreateShortcuts.UseVisualStyleBackColor = true;
            this.btnCreateShortcuts.Visible = false;
            // 
            // btnStartupArguments
            // 
            this.btnStartupArguments.Location = new System.Drawing.Point(6, 19);
            this.btnStartupArguments.Name = "btnStartupArguments";
            this.btnStartupArguments.Size = new System.Drawing.Size(144, 28);
            this.btnStartupArguments.TabIndex = 16;
            this.btnStartupArguments.Text = "Startup Arguments...";
            this.btnStartupArguments.UseVisualStyleBackColor = true;
            this.btnStartupArguments.Click += new System.EventHandler(this.btnStartupArguments_Click);
            // 
            // editInstallInfo
            // 
            this.editInstallInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editInstallInfo.HelpVisible = false;
            this.editInstallInfo.Location = new System.Drawing.Point(3, 18);
            this.editInstallInfo.Name = "editInstallInfo";
            this.editInstallInfo.Size = new System.Drawing.Size(733, 143);
            this.editInstallInfo.TabIndex = 17;
            this.editInstallInfo.ToolbarVisible = false;
            // 
            // groupInstallInfo
            // 
            this.groupInstallInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupInstallInfo.Controls.Add(this.editInstallInfo);
            this.groupInstallInfo.Location = new System.Drawing.Point(3, 6);
            this.groupInstallInfo.Name = "groupInstallInfo";
            this.groupInstallInfo.Size = new System.Drawing.Size(739, 164);
            this.groupInstallInfo.TabIndex = 18;
            this.groupInstallInfo.TabStop = false;
            this.groupInstallInfo.Text = "Installation Info";
            // 
            // groupActions
            // 
            this.groupActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupActions.Controls.Add(this.btnShowDataFolder);
            this.groupActions.Controls.Add(this.btnStartupArguments);
            this.groupActions.Controls.Add(this.btnCreateShortcuts);
            this.groupActions.Controls.Add(this.btnDeleteShortcuts);
            this.groupActions.Location = new System.Drawing.Point(748, 6);
            this.groupActions.Name = "groupActions";
            this.groupActions.Size = new System.Drawing.Size(160, 164);
            this.groupActions.TabIndex = 19;
            this.groupActions.TabStop = false;
            this.groupActions.Text = "Actions";
            // 
            // btnShowDataFolder
            // 
            this.btnShowDataFolder.Location = new System.Drawing.Point(6, 130);
            this.btnShowDataFolder.Name = "btnShowDataFolder";
            this.btnShowDataFolder.Size = new System.Drawing.Size(144, 28);
            this.btnShowDataFolder.TabIndex = 17;
            this.btnShowDataFolder.Text = "Show Data Folder";
            this.btnShowDataFolder.UseVisualStyleBackColor = true;
            this.btnShowDataFolder.Click += new System.EventHandler(this.btnShowDataFolder_Click);
            // 
            // InstallationManagerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupActions);
            this.Controls.Add(this.groupInstallInfo);
            this.Controls.Add(this.groupInstalledExtensions);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InstallationManagerControl";
            this.Size = new System.Drawing.Size(911, 518);
            this.splitInstalledExtensions.Panel1.ResumeLayout(false);
            this.splitInstalledExtensions.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitInstalledExtensions)).EndInit();
            this.splitInstalledExtensions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewExtensions)).EndInit();
            this.groupInstalledExtensions.ResumeLayout(false);
            this.groupInstallInfo.ResumeLayout(false);
            this.groupActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitInstalledExtensions;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.DataGridView gridViewExtensions;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExtMainPkg;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExtVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInstallSession;
        private System.Windows.Forms.DataGridViewTextBoxColumn colExtDataFolder;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox groupInstalledExtensions;
        private System.Windows.Forms.Button btnDeleteShortcuts;
        private System.Windows.Forms.Button btnCreateShortcuts;
        private System.Windows.Forms.Button btnStartupArguments;
        private System.Windows.Forms.PropertyGrid editInstallInfo;
        private System.Windows.Forms.GroupBox groupInstallInfo;
        private System.Windows.Forms.GroupBox groupActions;
        private System.Windows.Forms.Button btnShowDataFolder;
    }
}
