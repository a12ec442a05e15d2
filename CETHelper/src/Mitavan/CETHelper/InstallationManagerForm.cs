/*
 * Hosts the installation control for one version id and, while constructing, checks whether the
 * bin folder at the instance's original install location still holds a helper executable with a
 * file major version below 12. If it does, the form shows a notice panel whose link starts a
 * single elevated command shell. That shell copies three files from this running application's
 * folder over the matching files in the old folder, and the panel is then hidden. Refresh
 * reassigns the version id on the control and reloads its data. The constructor sets the control's
 * version id before the check runs, because the check reads the control's current installed
 * instance.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using Mitavan.CETLauncher;
using Mitavan.CETLauncher.ApplicationLogic;

namespace Mitavan.CETHelper
{
    public class InstallationManagerForm : CETBaseForm
    {
        private Label label1;
        private TextBox textVersionId;
        private Button btnRefresh;
        private ImageList imageList1;
        private Label label2;
        private InstallationManagerControl installationManagerControl1;
        private bool oldVersionIsInstalled = false;
        /// <summary>
        /// Both folders stay empty unless the check finds an existing original bin folder; while
        /// either is empty or missing, the update step does nothing.
        /// </summary>
        private string oldVersionDir = ""; // original dir install dir
        private string newVersionDir = ""; // dir in program files
        private LinkLabel linkUpdateHelper;
        private Panel panelUpdateHelper;
        private PictureBox pictureBox1;
        private System.ComponentModel.IContainer components = null;

        public InstallationManagerForm(string versionId)
        {
            InitializeComponent();
            // The id is assigned first so the control is set up for this version before the
            // installed-instance check and the refresh read from it.
            installationManagerControl1.VersionId = versionId;
            this.textVersionId.Text = versionId;
            checkIfOldVersionInstalled();
            refresh();
        }

        private void checkIfOldVersionInstalled()
        {
            InstalledInstance installedInstance = installationManagerControl1.CurrentInstalledInstance;
            if (installedInstance != null)
            {
                string primaryBinDir = installedInstance.BinFolderInOriginalInstallLocation();
                if (!String.IsNullOrEmpty(primaryBinDir) && Directory.Exists(primaryBinDir))
                {
                    oldVersionDir = primaryBinDir;
                    // The replacement files come from the folder of the running executable, not
                    // from the installed instance.
                    newVersionDir = Path.GetDirectoryName(CETHelperForm.GetCurrentApplicationPath());
                    string helperExePath = Path.Combine(primaryBinDir, "CETHelper.exe");
                    if (File.Exists(helperExePath))
                    {
                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(helperExePath);
                        // Only a file major version under 12 counts as outdated. For example, 11.x
                        // shows the panel, while 12.0 and later leave it hidden.
                        if (version != null && version.FileMajorPart < 12)
                        {
                            oldVersionIsInstalled = true;

                            panelUpdateHelper.Show();
                        }
                    }
                }
            }
        }

        private void updateInstalledVersion()
        {
            string[] filesToUpdate = new string[] { "CETHelper.exe", "CETLauncher.exe", "Configura.Utils.dll" };
            if (!String.IsNullOrEmpty(oldVersionDir) && Directory.Exists(oldVersionDir)
                && !String.IsNullOrEmpty(newVersionDir) && Directory.Exists(newVersionDir))
            {
                StringBuilder copyCommand = new StringBuilder();

                foreach (string file in filesToUpdate)
                {
                    // The copies are joined with " & ", so cmd runs each copy even if an earlier
                    // one fails. Two files give copy /y "new\a" "old\a" & copy /y "new\b" "old\b".
                    if (copyCommand.Length > 0)
                    {
                        copyCommand.Append(" & ");
                    }

                    copyCommand.Append(
                        "copy /y "
                        + "\"" + Path.Combine(newVersionDir, file) + "\""
                        + " "
                        + "\"" + Path.Combine(oldVersionDir, file) + "\""
                        );
                }

                // One shell runs all three copies, so the user sees a single elevation prompt;
                // quoting the paths keeps folder names with spaces intact.
                ProcessStartInfo startInfo = new ProcessStartInfo("cmd", "/c " + copyCommand.ToString());
                // The runas verb only takes effect with shell execution, so both settings are
                // needed to request elevation.
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";

                try
                {
                    // Start does not wait for the copies to finish, so the panel is hidden as soon
                    // as the shell launches. If the user declines elevation, Start throws, the
                    // message is shown instead, and the panel stays visible.
                    Process updateProcess = Process.Start(startInfo);
                    if (updateProcess != null)
                        updateProcess.Dispose();
                    panelUpdateHelper.Hide();
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void refresh()
        {
            // Reassigning the current value makes the control's setter run again before its data
            // is reloaded.
            installationManagerControl1.VersionId = installationManagerControl1.VersionId;
            installationManagerControl1.RefreshData();
        }

        /// <summary>
        /// Both keys are set so the node shows the same icon whether or not it is selected.
        /// </summary>
        private void setImageKey(TreeNode node, string key)
        {
            node.ImageKey = key;
            node.SelectedImageKey = key;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            refresh();
        }

        private void textVersionId_TextChanged(object sender, EventArgs e)
        {

        }

        private void installationManagerControl1_Load(object sender, EventArgs e)
        {

        }

        private void linkUpdateHelper_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            updateInstalledVersion();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallationManagerForm));
            this.label1 = new System.Windows.Forms.Label();
            this.textVersionId = new System.Windows.Forms.TextBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.linkUpdateHelper = new System.Windows.Forms.LinkLabel();
            this.panelUpdateHelper = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.installationManagerControl1 = new InstallationManagerControl();
            this.panelUpdateHelper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(585, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Version ID";
            // 
            // textVersionId
            // 
            this.textVersionId.Location = new System.Drawing.Point(650, 17);
            this.textVersionId.Name = "textVersionId";
            this.textVersionId.ReadOnly = true;
            this.textVersionId.Size = new System.Drawing.Size(223, 22);
            this.textVersionId.TabIndex = 1;
            this.textVersionId.TextChanged += new System.EventHandler(this.textVersionId_TextChanged);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Image = global::Mitavan.CETHelper.Properties.Resources._112_RefreshArrow_Green_16x16_72;
            this.btnRefresh.Location = new System.Drawing.Point(959, 11);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 23);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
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
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(184, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 24);
            this.label2.TabIndex = 8;
            this.label2.Text = "Installation Manager";
            // 
            // linkUpdateHelper
            // 
            this.linkUpdateHelper.AutoSize = true;
            this.linkUpdateHelper.BackColor = System.Drawing.Color.Transparent;
            this.linkUpdateHelper.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkUpdateHelper.Location = new System.Drawing.Point(33, 11);
            this.linkUpdateHelper.Name = "linkUpdateHelper";
            this.linkUpdateHelper.Size = new System.Drawing.Size(398, 13);
            this.linkUpdateHelper.TabIndex = 10;
            this.linkUpdateHelper.TabStop = true;
            this.linkUpdateHelper.Text = "Your installed version of CET Install Helper is outdated. Click here to update.";
            this.linkUpdateHelper.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkUpdateHelper.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateHelper_LinkClicked);
            // 
            // panelUpdateHelper
            // 
            this.panelUpdateHelper.BackColor = System.Drawing.Color.Cornsilk;
            this.panelUpdateHelper.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelUpdateHelper.Controls.Add(this.pictureBox1);
            this.panelUpdateHelper.Controls.Add(this.linkUpdateHelper);
            this.panelUpdateHelper.Location = new System.Drawing.Point(316, 45);
            this.panelUpdateHelper.Name = "panelUpdateHelper";
            this.panelUpdateHelper.Size = new System.Drawing.Size(448, 36);
            this.panelUpdateHelper.TabIndex = 11;
            this.panelUpdateHelper.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Mitavan.CETHelper.Properties.Resources.elevation_shield;
            this.pictureBox1.Location = new System.Drawing.Point(12, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(14, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // installationManagerControl1
            // 
            this.installationManagerControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.installationManagerControl1.currentItem = null;
            this.installationManagerControl1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installationManagerControl1.Location = new System.Drawing.Point(12, 63);
            this.installationManagerControl1.Name = "installationManagerControl1";
            this.installationManagerControl1.Size = new System.Drawing.Size(1022, 479);
            this.installationManagerControl1.TabIndex = 9;
            this.installationManagerControl1.VersionId = null;
            this.installationManagerControl1.writeFolder = null;
            this.installationManagerControl1.Load += new System.EventHandler(this.installationManagerControl1_Load);
            // 
            // InstallationManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Mitavan.CETHelper.Properties.Resources.installer_banner;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(1046, 554);
            this.Controls.Add(this.panelUpdateHelper);
            this.Controls.Add(this.installationManagerControl1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.textVersionId);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "InstallationManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Manager";
            this.panelUpdateHelper.ResumeLayout(false);
            this.panelUpdateHelper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
