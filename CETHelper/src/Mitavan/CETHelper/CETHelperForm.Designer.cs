namespace Mitavan.CETHelper
{
    partial class CETHelperForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelVersion = new System.Windows.Forms.Label();
            this.textVersionId = new System.Windows.Forms.TextBox();
            this.checkStartDesigner = new System.Windows.Forms.CheckBox();
            this.checkCleanStart = new System.Windows.Forms.CheckBox();
            this.checkDiagnosticStart = new System.Windows.Forms.CheckBox();
            this.checkStartWithoutFallbackSettings = new System.Windows.Forms.CheckBox();
            this.checkCleanPreferences = new System.Windows.Forms.CheckBox();
            this.checkCleanLocalAppData = new System.Windows.Forms.CheckBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnUninstall = new System.Windows.Forms.Button();
            this.listLog = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(12, 15);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(45, 13);
            this.labelVersion.TabIndex = 0;
            this.labelVersion.Text = "Version:";
            // 
            // textVersionId
            // 
            this.textVersionId.Location = new System.Drawing.Point(70, 12);
            this.textVersionId.Name = "textVersionId";
            this.textVersionId.ReadOnly = true;
            this.textVersionId.Size = new System.Drawing.Size(200, 20);
            this.textVersionId.TabIndex = 1;
            // 
            // checkStartDesigner
            // 
            this.checkStartDesigner.AutoSize = true;
            this.checkStartDesigner.Checked = true;
            this.checkStartDesigner.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkStartDesigner.Location = new System.Drawing.Point(15, 45);
            this.checkStartDesigner.Name = "checkStartDesigner";
            this.checkStartDesigner.Size = new System.Drawing.Size(250, 17);
            this.checkStartDesigner.TabIndex = 2;
            this.checkStartDesigner.Text = "Start designer";
            this.checkStartDesigner.UseVisualStyleBackColor = true;
            // 
            // checkCleanStart
            // 
            this.checkCleanStart.AutoSize = true;
            this.checkCleanStart.Location = new System.Drawing.Point(15, 68);
            this.checkCleanStart.Name = "checkCleanStart";
            this.checkCleanStart.Size = new System.Drawing.Size(250, 17);
            this.checkCleanStart.TabIndex = 3;
            this.checkCleanStart.Text = "Clean start";
            this.checkCleanStart.UseVisualStyleBackColor = true;
            // 
            // checkDiagnosticStart
            // 
            this.checkDiagnosticStart.AutoSize = true;
            this.checkDiagnosticStart.Location = new System.Drawing.Point(15, 91);
            this.checkDiagnosticStart.Name = "checkDiagnosticStart";
            this.checkDiagnosticStart.Size = new System.Drawing.Size(250, 17);
            this.checkDiagnosticStart.TabIndex = 4;
            this.checkDiagnosticStart.Text = "Diagnostic start";
            this.checkDiagnosticStart.UseVisualStyleBackColor = true;
            // 
            // checkStartWithoutFallbackSettings
            // 
            this.checkStartWithoutFallbackSettings.AutoSize = true;
            this.checkStartWithoutFallbackSettings.Location = new System.Drawing.Point(15, 114);
            this.checkStartWithoutFallbackSettings.Name = "checkStartWithoutFallbackSettings";
            this.checkStartWithoutFallbackSettings.Size = new System.Drawing.Size(250, 17);
            this.checkStartWithoutFallbackSettings.TabIndex = 5;
            this.checkStartWithoutFallbackSettings.Text = "Start without fallback settings";
            this.checkStartWithoutFallbackSettings.UseVisualStyleBackColor = true;
            // 
            // checkCleanPreferences
            // 
            this.checkCleanPreferences.AutoSize = true;
            this.checkCleanPreferences.Location = new System.Drawing.Point(15, 137);
            this.checkCleanPreferences.Name = "checkCleanPreferences";
            this.checkCleanPreferences.Size = new System.Drawing.Size(250, 17);
            this.checkCleanPreferences.TabIndex = 6;
            this.checkCleanPreferences.Text = "Delete preferences";
            this.checkCleanPreferences.UseVisualStyleBackColor = true;
            // 
            // checkCleanLocalAppData
            // 
            this.checkCleanLocalAppData.AutoSize = true;
            this.checkCleanLocalAppData.Location = new System.Drawing.Point(15, 160);
            this.checkCleanLocalAppData.Name = "checkCleanLocalAppData";
            this.checkCleanLocalAppData.Size = new System.Drawing.Size(250, 17);
            this.checkCleanLocalAppData.TabIndex = 7;
            this.checkCleanLocalAppData.Text = "Delete local application data";
            this.checkCleanLocalAppData.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(15, 188);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(100, 23);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnUninstall
            // 
            this.btnUninstall.Location = new System.Drawing.Point(130, 188);
            this.btnUninstall.Name = "btnUninstall";
            this.btnUninstall.Size = new System.Drawing.Size(100, 23);
            this.btnUninstall.TabIndex = 9;
            this.btnUninstall.Text = "Uninstall";
            this.btnUninstall.UseVisualStyleBackColor = true;
            this.btnUninstall.Click += new System.EventHandler(this.btnUninstall_Click);
            // 
            // listLog
            // 
            this.listLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listLog.HorizontalScrollbar = true;
            this.listLog.Location = new System.Drawing.Point(15, 223);
            this.listLog.Name = "listLog";
            this.listLog.Size = new System.Drawing.Size(557, 160);
            this.listLog.TabIndex = 10;
            // 
            // CETHelperForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 398);
            this.Controls.Add(this.listLog);
            this.Controls.Add(this.btnUninstall);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.checkCleanLocalAppData);
            this.Controls.Add(this.checkCleanPreferences);
            this.Controls.Add(this.checkStartWithoutFallbackSettings);
            this.Controls.Add(this.checkDiagnosticStart);
            this.Controls.Add(this.checkCleanStart);
            this.Controls.Add(this.checkStartDesigner);
            this.Controls.Add(this.textVersionId);
            this.Controls.Add(this.labelVersion);
            this.Name = "CETHelperForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CET Install Helper";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.TextBox textVersionId;
        private System.Windows.Forms.CheckBox checkStartDesigner;
        private System.Windows.Forms.CheckBox checkCleanStart;
        private System.Windows.Forms.CheckBox checkDiagnosticStart;
        private System.Windows.Forms.CheckBox checkStartWithoutFallbackSettings;
        private System.Windows.Forms.CheckBox checkCleanPreferences;
        private System.Windows.Forms.CheckBox checkCleanLocalAppData;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnUninstall;
        private System.Windows.Forms.ListBox listLog;
    }
}
