namespace Mitavan.CETHelper {
    partial class ClearUserDataForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClearUserDataForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.linkShowLogFolder = new System.Windows.Forms.LinkLabel();
            this.checkCETCachedData = new System.Windows.Forms.CheckBox();
            this.labelLogFilesSize = new System.Windows.Forms.Label();
            this.checkInstalledExtensions = new System.Windows.Forms.CheckBox();
            this.labelLogFiles = new System.Windows.Forms.Label();
            this.checkCatalogData = new System.Windows.Forms.CheckBox();
            this.checkLogFiles = new System.Windows.Forms.CheckBox();
            this.checkPreferences = new System.Windows.Forms.CheckBox();
            this.labelCachedData = new System.Windows.Forms.Label();
            this.linkShowCatalogFolder = new System.Windows.Forms.LinkLabel();
            this.checkCETSettings = new System.Windows.Forms.CheckBox();
            this.linkShowExtensionFolder = new System.Windows.Forms.LinkLabel();
            this.checkSchemes = new System.Windows.Forms.CheckBox();
            this.linkShowPreferencesFolder = new System.Windows.Forms.LinkLabel();
            this.checkThirdPartySettings = new System.Windows.Forms.CheckBox();
            this.linkShowCachedDataFolder = new System.Windows.Forms.LinkLabel();
            this.labelInstalledExtensions = new System.Windows.Forms.Label();
            this.labelCachedDataSize = new System.Windows.Forms.Label();
            this.labelDeletingThisWillRevert = new System.Windows.Forms.Label();
            this.labelPreferencesSize = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelInstalledRuntimeVersion = new System.Windows.Forms.Label();
            this.labelInstalledExtensionsSize = new System.Windows.Forms.Label();
            this.labelCatalogDataSize = new System.Windows.Forms.Label();
            this.progressDeleting = new System.Windows.Forms.ProgressBar();
            this.labelDeleting = new System.Windows.Forms.Label();
            this.panelCachedData = new System.Windows.Forms.Panel();
            this.panelInstalledExtensions = new System.Windows.Forms.Panel();
            this.panelLogFiles = new System.Windows.Forms.Panel();
            this.panelCatalogData = new System.Windows.Forms.Panel();
            this.panelPreferences = new System.Windows.Forms.Panel();
            this.panelSelectWhatToDelete = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCachedData.SuspendLayout();
            this.panelInstalledExtensions.SuspendLayout();
            this.panelLogFiles.SuspendLayout();
            this.panelCatalogData.SuspendLayout();
            this.panelPreferences.SuspendLayout();
            this.panelSelectWhatToDelete.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(181, 23);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(170, 16);
            this.labelTitle.TabIndex = 11;
            this.labelTitle.Text = "Select which data to delete:";
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteSelected.Location = new System.Drawing.Point(23, 514);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(75, 30);
            this.btnDeleteSelected.TabIndex = 15;
            this.btnDeleteSelected.Text = "Delete";
            this.btnDeleteSelected.UseVisualStyleBackColor = true;
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(394, 514);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // linkShowLogFolder
            // 
            this.linkShowLogFolder.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkShowLogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowLogFolder.AutoSize = true;
            this.linkShowLogFolder.LinkColor = System.Drawing.Color.Black;
            this.linkShowLogFolder.Location = new System.Drawing.Point(55, 8);
            this.linkShowLogFolder.Name = "linkShowLogFolder";
            this.linkShowLogFolder.Size = new System.Drawing.Size(49, 13);
            this.linkShowLogFolder.TabIndex = 26;
            this.linkShowLogFolder.TabStop = true;
            this.linkShowLogFolder.Text = "Log Files";
            this.linkShowLogFolder.VisitedLinkColor = System.Drawing.Color.Black;
            // 
            // checkCETCachedData
            // 
            this.checkCETCachedData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkCETCachedData.AutoSize = true;
            this.checkCETCachedData.Checked = true;
            this.checkCETCachedData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkCETCachedData.Location = new System.Drawing.Point(35, 8);
            this.checkCETCachedData.Name = "checkCETCachedData";
            this.checkCETCachedData.Size = new System.Drawing.Size(15, 14);
            this.checkCETCachedData.TabIndex = 0;
            this.checkCETCachedData.UseVisualStyleBackColor = true;
            this.checkCETCachedData.CheckedChanged += new System.EventHandler(this.checkCETCachedData_CheckedChanged);
            // 
            // labelLogFilesSize
            // 
            this.labelLogFilesSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLogFilesSize.AutoSize = true;
            this.labelLogFilesSize.ForeColor = System.Drawing.Color.Gray;
            this.labelLogFilesSize.Location = new System.Drawing.Point(241, 9);
            this.labelLogFilesSize.Name = "labelLogFilesSize";
            this.labelLogFilesSize.Size = new System.Drawing.Size(26, 13);
            this.labelLogFilesSize.TabIndex = 25;
            this.labelLogFilesSize.Text = " MB";
            // 
            // checkInstalledExtensions
            // 
            this.checkInstalledExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkInstalledExtensions.AutoSize = true;
            this.checkInstalledExtensions.Location = new System.Drawing.Point(35, 8);
            this.checkInstalledExtensions.Name = "checkInstalledExtensions";
            this.checkInstalledExtensions.Size = new System.Drawing.Size(15, 14);
            this.checkInstalledExtensions.TabIndex = 1;
            this.checkInstalledExtensions.UseVisualStyleBackColor = true;
            this.checkInstalledExtensions.CheckedChanged += new System.EventHandler(this.checkInstalledExtensions_CheckedChanged);
            // 
            // labelLogFiles
            // 
            this.labelLogFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLogFiles.AutoSize = true;
            this.labelLogFiles.ForeColor = System.Drawing.Color.DimGray;
            this.labelLogFiles.Location = new System.Drawing.Point(55, 28);
            this.labelLogFiles.Name = "labelLogFiles";
            this.labelLogFiles.Size = new System.Drawing.Size(119, 13);
            this.labelLogFiles.TabIndex = 24;
            this.labelLogFiles.Text = "Log files saved by CET.";
            // 
            // checkCatalogData
            // 
            this.checkCatalogData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkCatalogData.AutoSize = true;
            this.checkCatalogData.Location = new System.Drawing.Point(35, 8);
            this.checkCatalogData.Name = "checkCatalogData";
            this.checkCatalogData.Size = new System.Drawing.Size(15, 14);
            this.checkCatalogData.TabIndex = 2;
            this.checkCatalogData.UseVisualStyleBackColor = true;
            this.checkCatalogData.CheckedChanged += new System.EventHandler(this.checkCatalogData_CheckedChanged);
            // 
            // checkLogFiles
            // 
            this.checkLogFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkLogFiles.AutoSize = true;
            this.checkLogFiles.Location = new System.Drawing.Point(35, 8);
            this.checkLogFiles.Name = "checkLogFiles";
            this.checkLogFiles.Size = new System.Drawing.Size(15, 14);
            this.checkLogFiles.TabIndex = 23;
            this.checkLogFiles.UseVisualStyleBackColor = true;
            this.checkLogFiles.CheckedChanged += new System.EventHandler(this.checkLogFiles_CheckedChanged);
            // 
            // checkPreferences
            // 
            this.checkPreferences.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkPreferences.AutoSize = true;
            this.checkPreferences.Location = new System.Drawing.Point(35, 8);
            this.checkPreferences.Name = "checkPreferences";
            this.checkPreferences.Size = new System.Drawing.Size(15, 14);
            this.checkPreferences.TabIndex = 3;
            this.checkPreferences.UseVisualStyleBackColor = true;
            this.checkPreferences.CheckedChanged += new System.EventHandler(this.checkPreferences_CheckedChanged);
            // 
            // labelCachedData
            // 
            this.labelCachedData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCachedData.AutoSize = true;
            this.labelCachedData.ForeColor = System.Drawing.Color.DimGray;
            this.labelCachedData.Location = new System.Drawing.Point(55, 28);
            this.labelCachedData.Name = "labelCachedData";
            this.labelCachedData.Size = new System.Drawing.Size(405, 39);
            this.labelCachedData.TabIndex = 4;
            this.labelCachedData.Text = "Various data generated and stored by CET and its extensions.\r\nClearing this can in some cases resolve a problem without the need for re-installation \r\nand without loosing settings and other data.";
            // 
            // linkShowCatalogFolder
            // 
            this.linkShowCatalogFolder.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkShowCatalogFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowCatalogFolder.AutoSize = true;
            this.linkShowCatalogFolder.LinkColor = System.Drawing.Color.Black;
            this.linkShowCatalogFolder.Location = new System.Drawing.Point(56, 8);
            this.linkShowCatalogFolder.Name = "linkShowCatalogFolder";
            this.linkShowCatalogFolder.Size = new System.Drawing.Size(69, 13);
            this.linkShowCatalogFolder.TabIndex = 21;
            this.linkShowCatalogFolder.TabStop = true;
            this.linkShowCatalogFolder.Text = "Catalog Data";
            this.linkShowCatalogFolder.VisitedLinkColor = System.Drawing.Color.Black;
            this.linkShowCatalogFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowCatalogFolder_LinkClicked);
            // 
            // checkCETSettings
            // 
            this.checkCETSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkCETSettings.AutoSize = true;
            this.checkCETSettings.Location = new System.Drawing.Point(58, 31);
            this.checkCETSettings.Name = "checkCETSettings";
            this.checkCETSettings.Size = new System.Drawing.Size(88, 17);
            this.checkCETSettings.TabIndex = 5;
            this.checkCETSettings.Text = "CET Settings";
            this.checkCETSettings.UseVisualStyleBackColor = true;
            this.checkCETSettings.CheckedChanged += new System.EventHandler(this.checkCETSettings_CheckedChanged);
            // 
            // linkShowExtensionFolder
            // 
            this.linkShowExtensionFolder.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkShowExtensionFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowExtensionFolder.AutoSize = true;
            this.linkShowExtensionFolder.LinkColor = System.Drawing.Color.Black;
            this.linkShowExtensionFolder.Location = new System.Drawing.Point(56, 8);
            this.linkShowExtensionFolder.Name = "linkShowExtensionFolder";
            this.linkShowExtensionFolder.Size = new System.Drawing.Size(164, 13);
            this.linkShowExtensionFolder.TabIndex = 20;
            this.linkShowExtensionFolder.TabStop = true;
            this.linkShowExtensionFolder.Text = "Installed Extensions and Updates";
            this.linkShowExtensionFolder.VisitedLinkColor = System.Drawing.Color.Black;
            this.linkShowExtensionFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowExtensionFolder_LinkClicked);
            // 
            // checkSchemes
            // 
            this.checkSchemes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkSchemes.AutoSize = true;
            this.checkSchemes.Location = new System.Drawing.Point(58, 54);
            this.checkSchemes.Name = "checkSchemes";
            this.checkSchemes.Size = new System.Drawing.Size(70, 17);
            this.checkSchemes.TabIndex = 6;
            this.checkSchemes.Text = "Schemes";
            this.checkSchemes.UseVisualStyleBackColor = true;
            this.checkSchemes.CheckedChanged += new System.EventHandler(this.checkSchemes_CheckedChanged);
            // 
            // linkShowPreferencesFolder
            // 
            this.linkShowPreferencesFolder.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkShowPreferencesFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowPreferencesFolder.AutoSize = true;
            this.linkShowPreferencesFolder.LinkColor = System.Drawing.Color.Black;
            this.linkShowPreferencesFolder.Location = new System.Drawing.Point(56, 8);
            this.linkShowPreferencesFolder.Name = "linkShowPreferencesFolder";
            this.linkShowPreferencesFolder.Size = new System.Drawing.Size(64, 13);
            this.linkShowPreferencesFolder.TabIndex = 19;
            this.linkShowPreferencesFolder.TabStop = true;
            this.linkShowPreferencesFolder.Text = "Preferences";
            this.linkShowPreferencesFolder.VisitedLinkColor = System.Drawing.Color.Black;
            this.linkShowPreferencesFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowPreferencesFolder_LinkClicked);
            // 
            // checkThirdPartySettings
            // 
            this.checkThirdPartySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkThirdPartySettings.AutoSize = true;
            this.checkThirdPartySettings.Location = new System.Drawing.Point(186, 54);
            this.checkThirdPartySettings.Name = "checkThirdPartySettings";
            this.checkThirdPartySettings.Size = new System.Drawing.Size(115, 17);
            this.checkThirdPartySettings.TabIndex = 7;
            this.checkThirdPartySettings.Text = "Third party settings";
            this.checkThirdPartySettings.UseVisualStyleBackColor = true;
            this.checkThirdPartySettings.Visible = false;
            this.checkThirdPartySettings.CheckedChanged += new System.EventHandler(this.checkThirdPartySettings_CheckedChanged);
            // 
            // linkShowCachedDataFolder
            // 
            this.linkShowCachedDataFolder.ActiveLinkColor = System.Drawing.Color.Black;
            this.linkShowCachedDataFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.linkShowCachedDataFolder.AutoSize = true;
            this.linkShowCachedDataFolder.LinkColor = System.Drawing.Color.Black;
            this.linkShowCachedDataFolder.Location = new System.Drawing.Point(56, 8);
            this.linkShowCachedDataFolder.Name = "linkShowCachedDataFolder";
            this.linkShowCachedDataFolder.Size = new System.Drawing.Size(70, 13);
            this.linkShowCachedDataFolder.TabIndex = 18;
            this.linkShowCachedDataFolder.TabStop = true;
            this.linkShowCachedDataFolder.Text = "Cached Data";
            this.linkShowCachedDataFolder.VisitedLinkColor = System.Drawing.Color.Black;
            this.linkShowCachedDataFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowCachedDataFolder_LinkClicked);
            // 
            // labelInstalledExtensions
            // 
            this.labelInstalledExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInstalledExtensions.AutoSize = true;
            this.labelInstalledExtensions.ForeColor = System.Drawing.Color.DimGray;
            this.labelInstalledExtensions.Location = new System.Drawing.Point(55, 28);
            this.labelInstalledExtensions.Name = "labelInstalledExtensions";
            this.labelInstalledExtensions.Size = new System.Drawing.Size(397, 13);
            this.labelInstalledExtensions.TabIndex = 8;
            this.labelInstalledExtensions.Text = "All extensions and updates downloaded and installed for CET since it was installed.";
            // 
            // labelCachedDataSize
            // 
            this.labelCachedDataSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCachedDataSize.AutoSize = true;
            this.labelCachedDataSize.ForeColor = System.Drawing.Color.Gray;
            this.labelCachedDataSize.Location = new System.Drawing.Point(241, 9);
            this.labelCachedDataSize.Name = "labelCachedDataSize";
            this.labelCachedDataSize.Size = new System.Drawing.Size(26, 13);
            this.labelCachedDataSize.TabIndex = 17;
            this.labelCachedDataSize.Text = " MB";
            // 
            // labelDeletingThisWillRevert
            // 
            this.labelDeletingThisWillRevert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDeletingThisWillRevert.AutoSize = true;
            this.labelDeletingThisWillRevert.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelDeletingThisWillRevert.Location = new System.Drawing.Point(55, 47);
            this.labelDeletingThisWillRevert.Name = "labelDeletingThisWillRevert";
            this.labelDeletingThisWillRevert.Size = new System.Drawing.Size(310, 13);
            this.labelDeletingThisWillRevert.TabIndex = 9;
            this.labelDeletingThisWillRevert.Text = "Deleting this will revert CET back to the original installed version:";
            // 
            // labelPreferencesSize
            // 
            this.labelPreferencesSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPreferencesSize.AutoSize = true;
            this.labelPreferencesSize.ForeColor = System.Drawing.Color.Gray;
            this.labelPreferencesSize.Location = new System.Drawing.Point(241, 9);
            this.labelPreferencesSize.Name = "labelPreferencesSize";
            this.labelPreferencesSize.Size = new System.Drawing.Size(26, 13);
            this.labelPreferencesSize.TabIndex = 16;
            this.labelPreferencesSize.Text = " MB";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(55, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(354, 65);
            this.label1.TabIndex = 10;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // labelInstalledRuntimeVersion
            // 
            this.labelInstalledRuntimeVersion.ForeColor = System.Drawing.Color.DarkBlue;
            this.labelInstalledRuntimeVersion.Location = new System.Drawing.Point(367, 47);
            this.labelInstalledRuntimeVersion.Name = "labelInstalledRuntimeVersion";
            this.labelInstalledRuntimeVersion.Size = new System.Drawing.Size(93, 13);
            this.labelInstalledRuntimeVersion.TabIndex = 12;
            // 
            // labelInstalledExtensionsSize
            // 
            this.labelInstalledExtensionsSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInstalledExtensionsSize.AutoSize = true;
            this.labelInstalledExtensionsSize.ForeColor = System.Drawing.Color.Gray;
            this.labelInstalledExtensionsSize.Location = new System.Drawing.Point(241, 9);
            this.labelInstalledExtensionsSize.Name = "labelInstalledExtensionsSize";
            this.labelInstalledExtensionsSize.Size = new System.Drawing.Size(26, 13);
            this.labelInstalledExtensionsSize.TabIndex = 14;
            this.labelInstalledExtensionsSize.Text = " MB";
            // 
            // labelCatalogDataSize
            // 
            this.labelCatalogDataSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCatalogDataSize.AutoSize = true;
            this.labelCatalogDataSize.ForeColor = System.Drawing.Color.Gray;
            this.labelCatalogDataSize.Location = new System.Drawing.Point(241, 9);
            this.labelCatalogDataSize.Name = "labelCatalogDataSize";
            this.labelCatalogDataSize.Size = new System.Drawing.Size(26, 13);
            this.labelCatalogDataSize.TabIndex = 13;
            this.labelCatalogDataSize.Text = " MB";
            // 
            // progressDeleting
            // 
            this.progressDeleting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressDeleting.Location = new System.Drawing.Point(104, 532);
            this.progressDeleting.Name = "progressDeleting";
            this.progressDeleting.Size = new System.Drawing.Size(284, 12);
            this.progressDeleting.TabIndex = 27;
            this.progressDeleting.Visible = false;
            // 
            // labelDeleting
            // 
            this.labelDeleting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDeleting.Location = new System.Drawing.Point(105, 514);
            this.labelDeleting.Name = "labelDeleting";
            this.labelDeleting.Size = new System.Drawing.Size(283, 15);
            this.labelDeleting.TabIndex = 28;
            this.labelDeleting.Text = "Deleting:";
            this.labelDeleting.Visible = false;
            // 
            // panelCachedData
            // 
            this.panelCachedData.BackColor = System.Drawing.Color.White;
            this.panelCachedData.Controls.Add(this.checkCETCachedData);
            this.panelCachedData.Controls.Add(this.labelCachedDataSize);
            this.panelCachedData.Controls.Add(this.linkShowCachedDataFolder);
            this.panelCachedData.Controls.Add(this.labelCachedData);
            this.panelCachedData.Location = new System.Drawing.Point(0, 0);
            this.panelCachedData.Margin = new System.Windows.Forms.Padding(0);
            this.panelCachedData.Name = "panelCachedData";
            this.panelCachedData.Size = new System.Drawing.Size(496, 78);
            this.panelCachedData.TabIndex = 29;
            // 
            // panelInstalledExtensions
            // 
            this.panelInstalledExtensions.BackColor = System.Drawing.Color.Transparent;
            this.panelInstalledExtensions.Controls.Add(this.checkInstalledExtensions);
            this.panelInstalledExtensions.Controls.Add(this.labelInstalledExtensionsSize);
            this.panelInstalledExtensions.Controls.Add(this.labelInstalledRuntimeVersion);
            this.panelInstalledExtensions.Controls.Add(this.labelDeletingThisWillRevert);
            this.panelInstalledExtensions.Controls.Add(this.labelInstalledExtensions);
            this.panelInstalledExtensions.Controls.Add(this.linkShowExtensionFolder);
            this.panelInstalledExtensions.Location = new System.Drawing.Point(0, 78);
            this.panelInstalledExtensions.Margin = new System.Windows.Forms.Padding(0);
            this.panelInstalledExtensions.Name = "panelInstalledExtensions";
            this.panelInstalledExtensions.Size = new System.Drawing.Size(496, 69);
            this.panelInstalledExtensions.TabIndex = 30;
            // 
            // panelLogFiles
            // 
            this.panelLogFiles.BackColor = System.Drawing.Color.Transparent;
            this.panelLogFiles.Controls.Add(this.checkLogFiles);
            this.panelLogFiles.Controls.Add(this.labelLogFiles);
            this.panelLogFiles.Controls.Add(this.linkShowLogFolder);
            this.panelLogFiles.Controls.Add(this.labelLogFilesSize);
            this.panelLogFiles.Location = new System.Drawing.Point(0, 147);
            this.panelLogFiles.Margin = new System.Windows.Forms.Padding(0);
            this.panelLogFiles.Name = "panelLogFiles";
            this.panelLogFiles.Size = new System.Drawing.Size(496, 49);
            this.panelLogFiles.TabIndex = 31;
            // 
            // panelCatalogData
            // 
            this.panelCatalogData.BackColor = System.Drawing.Color.Transparent;
            this.panelCatalogData.Controls.Add(this.checkCatalogData);
            this.panelCatalogData.Controls.Add(this.labelCatalogDataSize);
            this.panelCatalogData.Controls.Add(this.label1);
            this.panelCatalogData.Controls.Add(this.linkShowCatalogFolder);
            this.panelCatalogData.Location = new System.Drawing.Point(0, 279);
            this.panelCatalogData.Margin = new System.Windows.Forms.Padding(0);
            this.panelCatalogData.Name = "panelCatalogData";
            this.panelCatalogData.Size = new System.Drawing.Size(496, 109);
            this.panelCatalogData.TabIndex = 32;
            // 
            // panelPreferences
            // 
            this.panelPreferences.BackColor = System.Drawing.Color.Transparent;
            this.panelPreferences.Controls.Add(this.checkPreferences);
            this.panelPreferences.Controls.Add(this.labelPreferencesSize);
            this.panelPreferences.Controls.Add(this.checkThirdPartySettings);
            this.panelPreferences.Controls.Add(this.linkShowPreferencesFolder);
            this.panelPreferences.Controls.Add(this.checkSchemes);
            this.panelPreferences.Controls.Add(this.checkCETSettings);
            this.panelPreferences.Location = new System.Drawing.Point(0, 196);
            this.panelPreferences.Margin = new System.Windows.Forms.Padding(0);
            this.panelPreferences.Name = "panelPreferences";
            this.panelPreferences.Size = new System.Drawing.Size(496, 83);
            this.panelPreferences.TabIndex = 33;
            // 
            // panelSelectWhatToDelete
            // 
            this.panelSelectWhatToDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSelectWhatToDelete.Controls.Add(this.panelCachedData);
            this.panelSelectWhatToDelete.Controls.Add(this.panelInstalledExtensions);
            this.panelSelectWhatToDelete.Controls.Add(this.panelLogFiles);
            this.panelSelectWhatToDelete.Controls.Add(this.panelPreferences);
            this.panelSelectWhatToDelete.Controls.Add(this.panelCatalogData);
            this.panelSelectWhatToDelete.Location = new System.Drawing.Point(-2, 77);
            this.panelSelectWhatToDelete.Name = "panelSelectWhatToDelete";
            this.panelSelectWhatToDelete.Size = new System.Drawing.Size(496, 410);
            this.panelSelectWhatToDelete.TabIndex = 34;
            // 
            // ClearUserDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Mitavan.CETHelper.Properties.Resources.installer_banner;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(492, 556);
            this.Controls.Add(this.panelSelectWhatToDelete);
            this.Controls.Add(this.labelDeleting);
            this.Controls.Add(this.progressDeleting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDeleteSelected);
            this.Controls.Add(this.labelTitle);
            this.Name = "ClearUserDataForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CET Clear/Reset Data and Preferences";
            this.panelCachedData.ResumeLayout(false);
            this.panelCachedData.PerformLayout();
            this.panelInstalledExtensions.ResumeLayout(false);
            this.panelInstalledExtensions.PerformLayout();
            this.panelLogFiles.ResumeLayout(false);
            this.panelLogFiles.PerformLayout();
            this.panelCatalogData.ResumeLayout(false);
            this.panelCatalogData.PerformLayout();
            this.panelPreferences.ResumeLayout(false);
            this.panelPreferences.PerformLayout();
            this.panelSelectWhatToDelete.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button btnDeleteSelected;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox checkCETCachedData;
        private System.Windows.Forms.Label labelLogFilesSize;
        private System.Windows.Forms.CheckBox checkInstalledExtensions;
        private System.Windows.Forms.Label labelLogFiles;
        private System.Windows.Forms.CheckBox checkCatalogData;
        private System.Windows.Forms.CheckBox checkPreferences;
        private System.Windows.Forms.Label labelCachedData;
        private System.Windows.Forms.LinkLabel linkShowCatalogFolder;
        private System.Windows.Forms.CheckBox checkCETSettings;
        private System.Windows.Forms.LinkLabel linkShowExtensionFolder;
        private System.Windows.Forms.CheckBox checkSchemes;
        private System.Windows.Forms.LinkLabel linkShowPreferencesFolder;
        private System.Windows.Forms.CheckBox checkThirdPartySettings;
        private System.Windows.Forms.LinkLabel linkShowCachedDataFolder;
        private System.Windows.Forms.Label labelInstalledExtensions;
        private System.Windows.Forms.Label labelCachedDataSize;
        private System.Windows.Forms.Label labelDeletingThisWillRevert;
        private System.Windows.Forms.Label labelPreferencesSize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelInstalledRuntimeVersion;
        private System.Windows.Forms.Label labelInstalledExtensionsSize;
        private System.Windows.Forms.Label labelCatalogDataSize;
        private System.Windows.Forms.ProgressBar progressDeleting;
        private System.Windows.Forms.Label labelDeleting;
        private System.Windows.Forms.LinkLabel linkShowLogFolder;
        private System.Windows.Forms.CheckBox checkLogFiles;
        private System.Windows.Forms.Panel panelCachedData;
        private System.Windows.Forms.Panel panelCatalogData;
        private System.Windows.Forms.Panel panelLogFiles;
        private System.Windows.Forms.Panel panelInstalledExtensions;
        private System.Windows.Forms.Panel panelPreferences;
        private System.Windows.Forms.FlowLayoutPanel panelSelectWhatToDelete;
    }
}
