namespace Mitavan.CETHelper.Controls
{
    partial class SettingsEditorTextBox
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
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnResetToDefault = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.browseButton1 = new BrowseButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(3, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(348, 15);
            this.textBox1.TabIndex = 0;
            // 
            // btnResetToDefault
            // 
            this.btnResetToDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetToDefault.BackColor = System.Drawing.Color.Transparent;
            this.btnResetToDefault.FlatAppearance.BorderSize = 0;
            this.btnResetToDefault.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnResetToDefault.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnResetToDefault.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetToDefault.Image = global::Mitavan.CETHelper.Properties.Resources.Undo_Small;
            this.btnResetToDefault.Location = new System.Drawing.Point(348, 0);
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.Size = new System.Drawing.Size(16, 16);
            this.btnResetToDefault.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnResetToDefault, "Reset to Default Value");
            this.btnResetToDefault.UseVisualStyleBackColor = false;
            this.btnResetToDefault.Visible = false;
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.btnResetToDefault);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(369, 20);
            this.panel1.TabIndex = 4;
            // 
            // browseButton1
            // 
            this.browseButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton1.EditingTextBox = this.textBox1;
            this.browseButton1.Location = new System.Drawing.Point(373, 0);
            this.browseButton1.Name = "browseButton1";
            this.browseButton1.Size = new System.Drawing.Size(26, 20);
            this.browseButton1.TabIndex = 1;
            this.browseButton1.Text = "...";
            this.browseButton1.UseVisualStyleBackColor = true;
            // 
            // SettingsEditorTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.browseButton1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SettingsEditorTextBox";
            this.Size = new System.Drawing.Size(400, 23);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox textBox1;
        private BrowseButton browseButton1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnResetToDefault;
        private System.Windows.Forms.Panel panel1;
    }
}
