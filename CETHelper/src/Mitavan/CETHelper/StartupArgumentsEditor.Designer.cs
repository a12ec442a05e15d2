namespace Mitavan.CETHelper
{
    partial class StartupArgumentsEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnLoadFromTemplate = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupFolderPaths = new System.Windows.Forms.GroupBox();
            this.labelCETDocumentsError = new System.Windows.Forms.Label();
            this.checkCETDataCopyFromCurrent = new System.Windows.Forms.CheckBox();
            this.btnMoveCETDataFromCurrent = new System.Windows.Forms.Button();
            this.btnMoveCETDocumentsFromCurrent = new System.Windows.Forms.Button();
            this.labelCETDataFolderError = new System.Windows.Forms.Label();
            this.textCETDataFolder = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.labelCETDataFolder = new System.Windows.Forms.Label();
            this.textCETDocumentsFolder = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.labelCETDocumentsFolder = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupScope = new System.Windows.Forms.GroupBox();
            this.radioScopeCurrentUser = new System.Windows.Forms.RadioButton();
            this.radioScopeAllUsers = new System.Windows.Forms.RadioButton();
            this.groupStartupArgs = new System.Windows.Forms.GroupBox();
            this.textLaunchExtension = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.textExecCodeFile = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.labelExecCodeFile = new System.Windows.Forms.Label();
            this.labelLaunchExtension = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelPreInstalledCataloguesError = new System.Windows.Forms.Label();
            this.labelPreInstalledExtensionsError = new System.Windows.Forms.Label();
            this.checkPreInstalledCopy = new System.Windows.Forms.CheckBox();
            this.btnMoveCatalogsFromCurrent = new System.Windows.Forms.Button();
            this.btnMoveExtensionsFromCurrent = new System.Windows.Forms.Button();
            this.textPreInstalledCatalogues = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.labelPreInstalledCatalogues = new System.Windows.Forms.Label();
            this.textPreInstalledRoot = new Mitavan.CETHelper.Controls.SettingsEditorTextBox();
            this.labelPreInstalledExtensions = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTop.SuspendLayout();
            this.groupFolderPaths.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupScope.SuspendLayout();
            this.groupStartupArgs.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.SystemColors.Control;
            this.panelTop.Controls.Add(this.btnLoadFromTemplate);
            this.panelTop.Controls.Add(this.btnReset);
            this.panelTop.Controls.Add(this.btnClose);
            this.panelTop.Controls.Add(this.btnSave);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelTop.Location = new System.Drawing.Point(0, 433);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(734, 52);
            this.panelTop.TabIndex = 1;
            // 
            // btnLoadFromTemplate
            // 
            this.btnLoadFromTemplate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnLoadFromTemplate.Location = new System.Drawing.Point(12, 14);
            this.btnLoadFromTemplate.Name = "btnLoadFromTemplate";
            this.btnLoadFromTemplate.Size = new System.Drawing.Size(134, 26);
            this.btnLoadFromTemplate.TabIndex = 3;
            this.btnLoadFromTemplate.Text = "Load From Template";
            this.btnLoadFromTemplate.UseVisualStyleBackColor = true;
            this.btnLoadFromTemplate.Click += new System.EventHandler(this.btnLoadFromTemplate_Click);
            // 
            // btnReset
            // 
            this.btnReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnReset.Location = new System.Drawing.Point(381, 14);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(119, 26);
            this.btnReset.TabIndex = 2;
            this.btnReset.Text = "Reset All to Default";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(647, 14);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 26);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(554, 14);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 26);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupFolderPaths
            // 
            this.groupFolderPaths.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupFolderPaths.Controls.Add(this.labelCETDocumentsError);
            this.groupFolderPaths.Controls.Add(this.checkCETDataCopyFromCurrent);
            this.groupFolderPaths.Controls.Add(this.btnMoveCETDataFromCurrent);
            this.groupFolderPaths.Controls.Add(this.btnMoveCETDocumentsFromCurrent);
            this.groupFolderPaths.Controls.Add(this.labelCETDataFolderError);
            this.groupFolderPaths.Controls.Add(this.textCETDataFolder);
            this.groupFolderPaths.Controls.Add(this.textCETDocumentsFolder);
            this.groupFolderPaths.Controls.Add(this.labelCETDataFolder);
            this.groupFolderPaths.Controls.Add(this.labelCETDocumentsFolder);
            this.groupFolderPaths.Location = new System.Drawing.Point(12, 64);
            this.groupFolderPaths.Name = "groupFolderPaths";
            this.groupFolderPaths.Size = new System.Drawing.Size(708, 130);
            this.groupFolderPaths.TabIndex = 2;
            this.groupFolderPaths.TabStop = false;
            this.groupFolderPaths.Text = "Folder Paths";
            // 
            // labelCETDocumentsError
            // 
            this.labelCETDocumentsError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelCETDocumentsError.ForeColor = System.Drawing.Color.Red;
            this.labelCETDocumentsError.Location = new System.Drawing.Point(134, 20);
            this.labelCETDocumentsError.Name = "labelCETDocumentsError";
            this.labelCETDocumentsError.Size = new System.Drawing.Size(434, 13);
            this.labelCETDocumentsError.TabIndex = 14;
            this.labelCETDocumentsError.Text = "Folder path not valid.";
            this.labelCETDocumentsError.Visible = false;
            // 
            // checkCETDataCopyFromCurrent
            // 
            this.checkCETDataCopyFromCurrent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.checkCETDataCopyFromCurrent.AutoSize = true;
            this.checkCETDataCopyFromCurrent.Location = new System.Drawing.Point(574, 66);
            this.checkCETDataCopyFromCurrent.Name = "checkCETDataCopyFromCurrent";
            this.checkCETDataCopyFromCurrent.Size = new System.Drawing.Size(52, 17);
            this.checkCETDataCopyFromCurrent.TabIndex = 13;
            this.checkCETDataCopyFromCurrent.Text = "Copy";
            this.checkCETDataCopyFromCurrent.UseVisualStyleBackColor = true;
            this.checkCETDataCopyFromCurrent.Visible = false;
            this.checkCETDataCopyFromCurrent.CheckedChanged += new System.EventHandler(this.checkCETDataCopyFromCurrent_CheckedChanged);
            // 
            // btnMoveCETDataFromCurrent
            // 
            this.btnMoveCETDataFromCurrent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveCETDataFromCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveCETDataFromCurrent.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.btnMoveCETDataFromCurrent.ForeColor = System.Drawing.Color.Blue;
            this.btnMoveCETDataFromCurrent.Location = new System.Drawing.Point(574, 87);
            this.btnMoveCETDataFromCurrent.Name = "btnMoveCETDataFromCurrent";
            this.btnMoveCETDataFromCurrent.Size = new System.Drawing.Size(118, 23);
            this.btnMoveCETDataFromCurrent.TabIndex = 12;
            this.btnMoveCETDataFromCurrent.Text = "Move From Current";
            this.toolTip1.SetToolTip(this.btnMoveCETDataFromCurrent, "Click this button to move the contents of the default CET Data-folder\r\nto the specified CET Data-folder.");
            this.btnMoveCETDataFromCurrent.UseVisualStyleBackColor = true;
            this.btnMoveCETDataFromCurrent.Visible = false;
            this.btnMoveCETDataFromCurrent.Click += new System.EventHandler(this.btnMoveCETDataFromCurrent_Click);
            // 
            // btnMoveCETDocumentsFromCurrent
            // 
            this.btnMoveCETDocumentsFromCurrent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveCETDocumentsFromCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveCETDocumentsFromCurrent.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.btnMoveCETDocumentsFromCurrent.ForeColor = System.Drawing.Color.Blue;
            this.btnMoveCETDocumentsFromCurrent.Location = new System.Drawing.Point(574, 36);
            this.btnMoveCETDocumentsFromCurrent.Name = "btnMoveCETDocumentsFromCurrent";
            this.btnMoveCETDocumentsFromCurrent.Size = new System.Drawing.Size(118, 23);
            this.btnMoveCETDocumentsFromCurrent.TabIndex = 11;
            this.btnMoveCETDocumentsFromCurrent.Text = "Move From Current";
            this.toolTip1.SetToolTip(this.btnMoveCETDocumentsFromCurrent, "Click this button to move the contents of the default CET Documents-folder\r\nto the specified CET Documents-folder.");
            this.btnMoveCETDocumentsFromCurrent.UseVisualStyleBackColor = true;
            this.btnMoveCETDocumentsFromCurrent.Visible = false;
            this.btnMoveCETDocumentsFromCurrent.Click += new System.EventHandler(this.btnMoveCETDocumentsFromCurrent_Click);
            // 
            // labelCETDataFolderError
            // 
            this.labelCETDataFolderError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelCETDataFolderError.ForeColor = System.Drawing.Color.Red;
            this.labelCETDataFolderError.Location = new System.Drawing.Point(107, 74);
            this.labelCETDataFolderError.Name = "labelCETDataFolderError";
            this.labelCETDataFolderError.Size = new System.Drawing.Size(461, 13);
            this.labelCETDataFolderError.TabIndex = 8;
            this.labelCETDataFolderError.Text = "Folder name must be same as version id: ";
            this.labelCETDataFolderError.Visible = false;
            // 
            // textCETDataFolder
            // 
            this.textCETDataFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textCETDataFolder.AssociatedLabel = this.labelCETDataFolder;
            this.textCETDataFolder.AutoSize = true;
            this.textCETDataFolder.DataBoundObject = null;
            this.textCETDataFolder.DataBoundPropertyName = null;
            this.textCETDataFolder.DefaultValue = null;
            this.textCETDataFolder.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textCETDataFolder.HasBrowseFolderButton = true;
            this.textCETDataFolder.Location = new System.Drawing.Point(14, 90);
            this.textCETDataFolder.Name = "textCETDataFolder";
            this.textCETDataFolder.NullIfDefault = false;
            this.textCETDataFolder.Size = new System.Drawing.Size(554, 25);
            this.textCETDataFolder.TabIndex = 7;
            // 
            // labelCETDataFolder
            // 
            this.labelCETDataFolder.AutoSize = true;
            this.labelCETDataFolder.Location = new System.Drawing.Point(11, 74);
            this.labelCETDataFolder.Name = "labelCETDataFolder";
            this.labelCETDataFolder.Size = new System.Drawing.Size(89, 13);
            this.labelCETDataFolder.TabIndex = 2;
            this.labelCETDataFolder.Text = "CET Data Folder";
            // 
            // textCETDocumentsFolder
            // 
            this.textCETDocumentsFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textCETDocumentsFolder.AssociatedLabel = this.labelCETDocumentsFolder;
            this.textCETDocumentsFolder.AutoSize = true;
            this.textCETDocumentsFolder.DataBoundObject = null;
            this.textCETDocumentsFolder.DataBoundPropertyName = "RedirectCETDocumentsFolder";
            this.textCETDocumentsFolder.DefaultValue = null;
            this.textCETDocumentsFolder.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textCETDocumentsFolder.HasBrowseFolderButton = true;
            this.textCETDocumentsFolder.Location = new System.Drawing.Point(14, 36);
            this.textCETDocumentsFolder.Name = "textCETDocumentsFolder";
            this.textCETDocumentsFolder.NullIfDefault = false;
            this.textCETDocumentsFolder.Size = new System.Drawing.Size(554, 25);
            this.textCETDocumentsFolder.TabIndex = 6;
            // 
            // labelCETDocumentsFolder
            // 
            this.labelCETDocumentsFolder.AutoSize = true;
            this.labelCETDocumentsFolder.Location = new System.Drawing.Point(11, 20);
            this.labelCETDocumentsFolder.Name = "labelCETDocumentsFolder";
            this.labelCETDocumentsFolder.Size = new System.Drawing.Size(123, 13);
            this.labelCETDocumentsFolder.TabIndex = 1;
            this.labelCETDocumentsFolder.Text = "CET Documents Folder";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupScope);
            this.panel1.Controls.Add(this.groupStartupArgs);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.groupFolderPaths);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(734, 433);
            this.panel1.TabIndex = 4;
            // 
            // groupScope
            // 
            this.groupScope.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupScope.Controls.Add(this.radioScopeCurrentUser);
            this.groupScope.Controls.Add(this.radioScopeAllUsers);
            this.groupScope.Location = new System.Drawing.Point(12, 12);
            this.groupScope.Name = "groupScope";
            this.groupScope.Size = new System.Drawing.Size(708, 46);
            this.groupScope.TabIndex = 8;
            this.groupScope.TabStop = false;
            this.groupScope.Text = "Edit Settings For";
            // 
            // radioScopeCurrentUser
            // 
            this.radioScopeCurrentUser.AutoSize = true;
            this.radioScopeCurrentUser.Checked = true;
            this.radioScopeCurrentUser.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.radioScopeCurrentUser.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Highlight;
            this.radioScopeCurrentUser.Location = new System.Drawing.Point(17, 21);
            this.radioScopeCurrentUser.Name = "radioScopeCurrentUser";
            this.radioScopeCurrentUser.Size = new System.Drawing.Size(90, 17);
            this.radioScopeCurrentUser.TabIndex = 6;
            this.radioScopeCurrentUser.TabStop = true;
            this.radioScopeCurrentUser.Text = "Current User";
            this.radioScopeCurrentUser.UseVisualStyleBackColor = true;
            this.radioScopeCurrentUser.CheckedChanged += new System.EventHandler(this.radioScopeCurrentUser_CheckedChanged);
            // 
            // radioScopeAllUsers
            // 
            this.radioScopeAllUsers.AutoSize = true;
            this.radioScopeAllUsers.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.radioScopeAllUsers.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Highlight;
            this.radioScopeAllUsers.Location = new System.Drawing.Point(137, 21);
            this.radioScopeAllUsers.Name = "radioScopeAllUsers";
            this.radioScopeAllUsers.Size = new System.Drawing.Size(133, 17);
            this.radioScopeAllUsers.TabIndex = 7;
            this.radioScopeAllUsers.Text = "All Users on Machine";
            this.radioScopeAllUsers.UseVisualStyleBackColor = true;
            this.radioScopeAllUsers.CheckedChanged += new System.EventHandler(this.radioScopeAllUsers_CheckedChanged);
            // 
            // groupStartupArgs
            // 
            this.groupStartupArgs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupStartupArgs.Controls.Add(this.textLaunchExtension);
            this.groupStartupArgs.Controls.Add(this.textExecCodeFile);
            this.groupStartupArgs.Controls.Add(this.labelLaunchExtension);
            this.groupStartupArgs.Controls.Add(this.labelExecCodeFile);
            this.groupStartupArgs.Location = new System.Drawing.Point(12, 329);
            this.groupStartupArgs.Name = "groupStartupArgs";
            this.groupStartupArgs.Size = new System.Drawing.Size(708, 71);
            this.groupStartupArgs.TabIndex = 4;
            this.groupStartupArgs.TabStop = false;
            this.groupStartupArgs.Text = "Startup Arguments";
            // 
            // textLaunchExtension
            // 
            this.textLaunchExtension.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.textLaunchExtension.AssociatedLabel = null;
            this.textLaunchExtension.AutoSize = true;
            this.textLaunchExtension.DataBoundObject = null;
            this.textLaunchExtension.DataBoundPropertyName = null;
            this.textLaunchExtension.DefaultValue = null;
            this.textLaunchExtension.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textLaunchExtension.HasBrowseFolderButton = false;
            this.textLaunchExtension.Location = new System.Drawing.Point(574, 35);
            this.textLaunchExtension.Name = "textLaunchExtension";
            this.textLaunchExtension.NullIfDefault = false;
            this.textLaunchExtension.Size = new System.Drawing.Size(128, 25);
            this.textLaunchExtension.TabIndex = 5;
            // 
            // textExecCodeFile
            // 
            this.textExecCodeFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textExecCodeFile.AssociatedLabel = this.labelExecCodeFile;
            this.textExecCodeFile.AutoSize = true;
            this.textExecCodeFile.DataBoundObject = null;
            this.textExecCodeFile.DataBoundPropertyName = "ExecCodeFile";
            this.textExecCodeFile.DefaultValue = null;
            this.textExecCodeFile.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textExecCodeFile.HasBrowseFolderButton = false;
            this.textExecCodeFile.Location = new System.Drawing.Point(14, 36);
            this.textExecCodeFile.Name = "textExecCodeFile";
            this.textExecCodeFile.NullIfDefault = false;
            this.textExecCodeFile.Size = new System.Drawing.Size(554, 25);
            this.textExecCodeFile.TabIndex = 4;
            // 
            // labelExecCodeFile
            // 
            this.labelExecCodeFile.AutoSize = true;
            this.labelExecCodeFile.Location = new System.Drawing.Point(11, 20);
            this.labelExecCodeFile.Name = "labelExecCodeFile";
            this.labelExecCodeFile.Size = new System.Drawing.Size(80, 13);
            this.labelExecCodeFile.TabIndex = 1;
            this.labelExecCodeFile.Text = "Exec Code File";
            // 
            // labelLaunchExtension
            // 
            this.labelLaunchExtension.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.labelLaunchExtension.AutoSize = true;
            this.labelLaunchExtension.Location = new System.Drawing.Point(571, 20);
            this.labelLaunchExtension.Name = "labelLaunchExtension";
            this.labelLaunchExtension.Size = new System.Drawing.Size(97, 13);
            this.labelLaunchExtension.TabIndex = 2;
            this.labelLaunchExtension.Text = "Launch Extension";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.labelPreInstalledCataloguesError);
            this.groupBox1.Controls.Add(this.labelPreInstalledExtensionsError);
            this.groupBox1.Controls.Add(this.checkPreInstalledCopy);
            this.groupBox1.Controls.Add(this.btnMoveCatalogsFromCurrent);
            this.groupBox1.Controls.Add(this.btnMoveExtensionsFromCurrent);
            this.groupBox1.Controls.Add(this.textPreInstalledCatalogues);
            this.groupBox1.Controls.Add(this.textPreInstalledRoot);
            this.groupBox1.Controls.Add(this.labelPreInstalledCatalogues);
            this.groupBox1.Controls.Add(this.labelPreInstalledExtensions);
            this.groupBox1.Location = new System.Drawing.Point(12, 200);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(708, 123);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Pre-Installed Extensions and Catalogues";
            // 
            // labelPreInstalledCataloguesError
            // 
            this.labelPreInstalledCataloguesError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPreInstalledCataloguesError.ForeColor = System.Drawing.Color.Red;
            this.labelPreInstalledCataloguesError.Location = new System.Drawing.Point(146, 71);
            this.labelPreInstalledCataloguesError.Name = "labelPreInstalledCataloguesError";
            this.labelPreInstalledCataloguesError.Size = new System.Drawing.Size(422, 13);
            this.labelPreInstalledCataloguesError.TabIndex = 12;
            this.labelPreInstalledCataloguesError.Text = "Folder path not valid.";
            this.labelPreInstalledCataloguesError.Visible = false;
            // 
            // labelPreInstalledExtensionsError
            // 
            this.labelPreInstalledExtensionsError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPreInstalledExtensionsError.ForeColor = System.Drawing.Color.Red;
            this.labelPreInstalledExtensionsError.Location = new System.Drawing.Point(146, 21);
            this.labelPreInstalledExtensionsError.Name = "labelPreInstalledExtensionsError";
            this.labelPreInstalledExtensionsError.Size = new System.Drawing.Size(422, 13);
            this.labelPreInstalledExtensionsError.TabIndex = 11;
            this.labelPreInstalledExtensionsError.Text = "Folder path not valid.";
            this.labelPreInstalledExtensionsError.Visible = false;
            // 
            // checkPreInstalledCopy
            // 
            this.checkPreInstalledCopy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.checkPreInstalledCopy.AutoSize = true;
            this.checkPreInstalledCopy.Location = new System.Drawing.Point(574, 67);
            this.checkPreInstalledCopy.Name = "checkPreInstalledCopy";
            this.checkPreInstalledCopy.Size = new System.Drawing.Size(52, 17);
            this.checkPreInstalledCopy.TabIndex = 10;
            this.checkPreInstalledCopy.Text = "Copy";
            this.checkPreInstalledCopy.UseVisualStyleBackColor = true;
            this.checkPreInstalledCopy.Visible = false;
            this.checkPreInstalledCopy.CheckedChanged += new System.EventHandler(this.checkPreInstalledCopy_CheckedChanged);
            // 
            // btnMoveCatalogsFromCurrent
            // 
            this.btnMoveCatalogsFromCurrent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveCatalogsFromCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveCatalogsFromCurrent.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.btnMoveCatalogsFromCurrent.ForeColor = System.Drawing.Color.Blue;
            this.btnMoveCatalogsFromCurrent.Location = new System.Drawing.Point(574, 88);
            this.btnMoveCatalogsFromCurrent.Name = "btnMoveCatalogsFromCurrent";
            this.btnMoveCatalogsFromCurrent.Size = new System.Drawing.Size(118, 23);
            this.btnMoveCatalogsFromCurrent.TabIndex = 9;
            this.btnMoveCatalogsFromCurrent.Text = "Move From Current";
            this.toolTip1.SetToolTip(this.btnMoveCatalogsFromCurrent, "Click this button to move the currently downloaded catalog data\r\nfrom the default cetCatalog-folder \r\nto the specified Pre-Installed Catalogues-folder.");
            this.btnMoveCatalogsFromCurrent.UseVisualStyleBackColor = true;
            this.btnMoveCatalogsFromCurrent.Visible = false;
            this.btnMoveCatalogsFromCurrent.Click += new System.EventHandler(this.btnMoveCatalogsFromCurrent_Click);
            // 
            // btnMoveExtensionsFromCurrent
            // 
            this.btnMoveExtensionsFromCurrent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoveExtensionsFromCurrent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMoveExtensionsFromCurrent.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.btnMoveExtensionsFromCurrent.ForeColor = System.Drawing.Color.Blue;
            this.btnMoveExtensionsFromCurrent.Location = new System.Drawing.Point(574, 37);
            this.btnMoveExtensionsFromCurrent.Name = "btnMoveExtensionsFromCurrent";
            this.btnMoveExtensionsFromCurrent.Size = new System.Drawing.Size(118, 23);
            this.btnMoveExtensionsFromCurrent.TabIndex = 8;
            this.btnMoveExtensionsFromCurrent.Text = "Move From Current";
            this.toolTip1.SetToolTip(this.btnMoveExtensionsFromCurrent, "Click this button to move the currently installed extensions\r\nfrom the default CET Data-folder \r\nto the specified Pre-Installed Extensions-folder.");
            this.btnMoveExtensionsFromCurrent.UseVisualStyleBackColor = true;
            this.btnMoveExtensionsFromCurrent.Visible = false;
            this.btnMoveExtensionsFromCurrent.Click += new System.EventHandler(this.btnMoveExtensionsFromCurrent_Click);
            // 
            // textPreInstalledCatalogues
            // 
            this.textPreInstalledCatalogues.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textPreInstalledCatalogues.AssociatedLabel = this.labelPreInstalledCatalogues;
            this.textPreInstalledCatalogues.AutoSize = true;
            this.textPreInstalledCatalogues.DataBoundObject = null;
            this.textPreInstalledCatalogues.DataBoundPropertyName = null;
            this.textPreInstalledCatalogues.DefaultValue = null;
            this.textPreInstalledCatalogues.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textPreInstalledCatalogues.HasBrowseFolderButton = true;
            this.textPreInstalledCatalogues.Location = new System.Drawing.Point(14, 88);
            this.textPreInstalledCatalogues.Name = "textPreInstalledCatalogues";
            this.textPreInstalledCatalogues.NullIfDefault = false;
            this.textPreInstalledCatalogues.Size = new System.Drawing.Size(554, 25);
            this.textPreInstalledCatalogues.TabIndex = 7;
            // 
            // labelPreInstalledCatalogues
            // 
            this.labelPreInstalledCatalogues.AutoSize = true;
            this.labelPreInstalledCatalogues.Location = new System.Drawing.Point(11, 71);
            this.labelPreInstalledCatalogues.Name = "labelPreInstalledCatalogues";
            this.labelPreInstalledCatalogues.Size = new System.Drawing.Size(132, 13);
            this.labelPreInstalledCatalogues.TabIndex = 2;
            this.labelPreInstalledCatalogues.Text = "Pre-Installed Catalogues";
            // 
            // textPreInstalledRoot
            // 
            this.textPreInstalledRoot.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textPreInstalledRoot.AssociatedLabel = this.labelPreInstalledExtensions;
            this.textPreInstalledRoot.AutoSize = true;
            this.textPreInstalledRoot.DataBoundObject = null;
            this.textPreInstalledRoot.DataBoundPropertyName = null;
            this.textPreInstalledRoot.DefaultValue = null;
            this.textPreInstalledRoot.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textPreInstalledRoot.HasBrowseFolderButton = true;
            this.textPreInstalledRoot.Location = new System.Drawing.Point(14, 37);
            this.textPreInstalledRoot.Name = "textPreInstalledRoot";
            this.textPreInstalledRoot.NullIfDefault = false;
            this.textPreInstalledRoot.Size = new System.Drawing.Size(554, 25);
            this.textPreInstalledRoot.TabIndex = 6;
            // 
            // labelPreInstalledExtensions
            // 
            this.labelPreInstalledExtensions.AutoSize = true;
            this.labelPreInstalledExtensions.Location = new System.Drawing.Point(11, 20);
            this.labelPreInstalledExtensions.Name = "labelPreInstalledExtensions";
            this.labelPreInstalledExtensions.Size = new System.Drawing.Size(129, 13);
            this.labelPreInstalledExtensions.TabIndex = 1;
            this.labelPreInstalledExtensions.Text = "Pre-Installed Extensions";
            // 
            // StartupArgumentsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(734, 485);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "StartupArgumentsEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit CET Startup Settings";
            this.panelTop.ResumeLayout(false);
            this.groupFolderPaths.ResumeLayout(false);
            this.groupFolderPaths.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupScope.ResumeLayout(false);
            this.groupScope.PerformLayout();
            this.groupStartupArgs.ResumeLayout(false);
            this.groupStartupArgs.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.GroupBox groupFolderPaths;
        private System.Windows.Forms.Label labelCETDataFolder;
        private System.Windows.Forms.Label labelCETDocumentsFolder;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelPreInstalledCatalogues;
        private System.Windows.Forms.Label labelPreInstalledExtensions;
        private System.Windows.Forms.GroupBox groupStartupArgs;
        private System.Windows.Forms.Label labelLaunchExtension;
        private System.Windows.Forms.Label labelExecCodeFile;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textCETDocumentsFolder;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textExecCodeFile;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textCETDataFolder;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textPreInstalledCatalogues;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textPreInstalledRoot;
        private Mitavan.CETHelper.Controls.SettingsEditorTextBox textLaunchExtension;
        private System.Windows.Forms.Button btnLoadFromTemplate;
        private System.Windows.Forms.Button btnMoveCatalogsFromCurrent;
        private System.Windows.Forms.Button btnMoveExtensionsFromCurrent;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkPreInstalledCopy;
        private System.Windows.Forms.GroupBox groupScope;
        private System.Windows.Forms.RadioButton radioScopeCurrentUser;
        private System.Windows.Forms.RadioButton radioScopeAllUsers;
        private System.Windows.Forms.Label labelCETDataFolderError;
        private System.Windows.Forms.CheckBox checkCETDataCopyFromCurrent;
        private System.Windows.Forms.Button btnMoveCETDataFromCurrent;
        private System.Windows.Forms.Button btnMoveCETDocumentsFromCurrent;
        private System.Windows.Forms.Label labelCETDocumentsError;
        private System.Windows.Forms.Label labelPreInstalledCataloguesError;
        private System.Windows.Forms.Label labelPreInstalledExtensionsError;
    }
}
