/*
 * Warns at launch about running software that is known to conflict with CET, and lets the user
 * close it, ignore it or exit. CheckForIncompatibleSoftware builds the list of known entries,
 * keeps those matched against the started process names, and skips the one entry whose installed
 * version the registry shows to be new enough. A modal dialog is shown for each remaining entry.
 * The constructor fills the labels from the entry. The close button joins the entry's KillCommands
 * into one elevated cmd call. Any non-OK dialog result makes the whole check return that result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using Mitavan.CETLauncher.ApplicationLogic.Data;

namespace Mitavan.CETLauncher
{
    /// <summary>
    /// Dialog warning about running software known to be incompatible.
    /// </summary>
    public class IncompatibleSoftwareForm : CETBaseForm
    {
        /// <summary>
        /// Kept so buttonCloseIt_Click can read this entry's KillCommands after the constructor has
        /// run.
        /// </summary>
        IncompatibleSoftwareInfo item;

        private System.Windows.Forms.Label labelSoftwareDescription;
        private System.Windows.Forms.Label labelIncompatibleSoftwareDetected;
        private System.Windows.Forms.Label labelThisSoftwareIsKnownTo;
        private Panel panel1;
        private Button btnExit;
        private Button btnIgnore;
        private Button buttonCloseIt;
        private Label labelCloseItNow;
        private System.ComponentModel.IContainer components = null;

        public IncompatibleSoftwareForm(IncompatibleSoftwareInfo item)
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            this.item = item;

            // Replace labels with software infos
            labelSoftwareDescription.Text = item.Name + " " + item.InstalledVersion + " " + item.Description;

            // Only entries that carry a compatible version get their advice replaced; any other
            // entry keeps the designer text that advises uninstalling or closing it.
            if (item != null &&
                !string.IsNullOrEmpty(item.CompatibleVersion))
            {
                // This entry is named in the message together with its InstalledVersion, which
                // compatibleVersionOfNahimicInstalled may already have filled from the registry
                // before the dialog was built.
                if (item.Name == "Nahimic")
                {
                    labelThisSoftwareIsKnownTo.Text =
                        "Nahimic " + item.InstalledVersion + " is known to cause instability and crashes for CET,\r\n" +
                        "and it's recommended that you update it to version " + item.CompatibleVersion + "\r\n" +
                        "or close it before proceeding.";
                }
                else
                {
                    labelThisSoftwareIsKnownTo.Text =
                        "This software is known to cause instability and crashes for CET,\r\n" +
                        "and it's recommended that you update it to version " + item.CompatibleVersion + "\r\n" +
                        "or close it before proceeding.";
                }
            }
        }

        private void buttonCloseIt_Click(object sender, EventArgs e)
        {
            StringBuilder cmd = new StringBuilder();
            // Commands are chained with " & " so cmd runs each one in turn even if an earlier one
            // fails; for example, commands a and b become "/c a & b".
            foreach (string killCommand in item.KillCommands)
            {
                if (cmd.Length > 0)
                    cmd.Append(" & ");
                cmd.Append(killCommand);
            }

            ProcessStartInfo psi = new ProcessStartInfo("cmd", "/c " + cmd.ToString());
            // The "runas" verb needs shell execution, which is the default on .NET Framework;
            // declining the prompt makes Process.Start throw, and the dialog stays open.
            psi.Verb = "runas"; // Run as administrator
            Process process;
            try
            {
                process = Process.Start(psi);
            }
            catch (Win32Exception)
            {
                return;
            }
            using (process)
            {
                // Waits at most 5000 ms; whether the commands finished or not, the dialog then
                // reports OK and launching goes on.
                process.WaitForExit(5000);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnIgnore_Click(object sender, EventArgs e)
        {
            // Ignoring returns the same OK as closing, so the caller cannot tell the two apart.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Cancel is the only result this form sets other than OK, and it makes
            // CheckForIncompatibleSoftware return Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        public static DialogResult CheckForIncompatibleSoftware()
        {
            DialogResult totalDialogResult = DialogResult.OK;

            List<IncompatibleSoftwareInfo> knownSoftware = new List<IncompatibleSoftwareInfo>();

            // Nahimic has version info details used to check for a compatible installation:
            var nahimic = new IncompatibleSoftwareInfo("Nahimic", "(audio software for gaming, often pre-installed by manufacturers)");
            // Both the registry version check and the constructor's message read this compatible
            // version.
            nahimic.CompatibleVersion = "1.6.5";
            nahimic.AddContains("nahimic");
            knownSoftware.Add(nahimic);

            // Any exception in the scan or the dialogs ends the loop and returns the result
            // gathered so far, which is OK if no dialog had answered otherwise.
            try
            {
                // The started process names are read once and shared by every known entry.
                List<string> processNames = IncompatibleSoftwareInfo.GetStartedProcessNames();
                List<IncompatibleSoftwareInfo> foundSoftware = new List<IncompatibleSoftwareInfo>();

                foreach (var sw in knownSoftware)
                {
                    if (sw.GenerateKillCommandsFromRunningProcesses(processNames))
                    {
                        foundSoftware.Add(sw);
                    }
                }

                foreach (IncompatibleSoftwareInfo sw in foundSoftware)
                {
                    // A reference comparison singles out the entry built above; when a new enough
                    // version of it is found, no dialog is shown for it.
                    if (sw == nahimic && compatibleVersionOfNahimicInstalled(sw))
                    {
                        continue;
                    }

                    IncompatibleSoftwareForm dialog = new IncompatibleSoftwareForm(sw);
                    DialogResult result = dialog.ShowDialog();
                    // A form shown with ShowDialog is not disposed by Close, so it is disposed
                    // here.
                    dialog.Dispose();
                    if (result != DialogResult.OK)
                    {
                        // A later non-OK result overwrites an earlier one; closing the dialog from
                        // its title bar also yields Cancel.
                        totalDialogResult = result;
                    }
                }
            }
            catch (Exception) { } // for no critical error will happen

            return totalDialogResult;
        }

        /// <summary>
        /// Reads the installed version from the value names under one registry key and returns true
        /// only if a version is at least item.CompatibleVersion; as a side effect it stores the
        /// version in item.InstalledVersion.
        /// </summary>
        private static bool compatibleVersionOfNahimicInstalled(IncompatibleSoftwareInfo item)
        {
            if (item == null || string.IsNullOrEmpty(item.CompatibleVersion))
            {
                return false; // no check performed
            }

            try
            {
                using (var reg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\PackageRepository\Extensions\windows.protocol\nh3-msi\AppXj59z2hqwz9v0mx97rbdz25w9k1kzkb1g", false))
                {
                    if (reg != null)
                    {
                        // A-Volute.Nahimic_2.5.23.0_x64__mgc6xea61xdxm
                        var prefix = "A-Volute.Nahimic_";
                        foreach (var name in reg.GetValueNames())
                        {
                            if ((name ?? "").StartsWith(prefix))
                            {
                                var version = name.Substring(prefix.Length);
                                if (version.Contains('_'))
                                {
                                    version = version.Substring(0, version.IndexOf('_'));
                                }

                                if (!string.IsNullOrEmpty(version))
                                {
                                    // We actually found a nahimic version. 
                                    item.InstalledVersion = version;

                                    // A version string that is not well formed makes new Version
                                    // throw, and the catch below then leads to false.
                                    Version currentVersion = new Version(version);
                                    if (currentVersion >= new Version(item.CompatibleVersion))
                                    {
                                        // compatible version found
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Do nothing; guard against exception
            }

            // Also reached when the key is missing, when no value name has the prefix, or when
            // every version found is older.
            return false;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the components container is released here; it stays null unless something
            // assigns it.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSoftwareDescription = new System.Windows.Forms.Label();
            this.labelIncompatibleSoftwareDetected = new System.Windows.Forms.Label();
            this.labelThisSoftwareIsKnownTo = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.buttonCloseIt = new System.Windows.Forms.Button();
            this.labelCloseItNow = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelSoftwareDescription
            // 
            this.labelSoftwareDescription.AutoSize = true;
            this.labelSoftwareDescription.ForeColor = System.Drawing.Color.DarkRed;
            this.labelSoftwareDescription.Location = new System.Drawing.Point(53, 96);
            this.labelSoftwareDescription.Name = "labelSoftwareDescription";
            this.labelSoftwareDescription.Size = new System.Drawing.Size(389, 13);
            this.labelSoftwareDescription.TabIndex = 0;
            this.labelSoftwareDescription.Text = "Nahimic (audio software for gaming, often pre-installed by manufacturers)";
            // 
            // labelIncompatibleSoftwareDetected
            // 
            this.labelIncompatibleSoftwareDetected.AutoSize = true;
            this.labelIncompatibleSoftwareDetected.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelIncompatibleSoftwareDetected.Location = new System.Drawing.Point(38, 72);
            this.labelIncompatibleSoftwareDetected.Name = "labelIncompatibleSoftwareDetected";
            this.labelIncompatibleSoftwareDetected.Size = new System.Drawing.Size(171, 13);
            this.labelIncompatibleSoftwareDetected.TabIndex = 1;
            this.labelIncompatibleSoftwareDetected.Text = "Incompatible software detected";
            // 
            // labelThisSoftwareIsKnownTo
            // 
            this.labelThisSoftwareIsKnownTo.AutoSize = true;
            this.labelThisSoftwareIsKnownTo.ForeColor = System.Drawing.Color.Gray;
            this.labelThisSoftwareIsKnownTo.Location = new System.Drawing.Point(53, 118);
            this.labelThisSoftwareIsKnownTo.Name = "labelThisSoftwareIsKnownTo";
            this.labelThisSoftwareIsKnownTo.Size = new System.Drawing.Size(370, 26);
            this.labelThisSoftwareIsKnownTo.TabIndex = 2;
            this.labelThisSoftwareIsKnownTo.Text = "This software is known to cause instability and crashes for CET,\r\nand it\'s recomme" +
    "nded that you uninstall or close it before proceeding.";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btnExit);
            this.panel1.Controls.Add(this.btnIgnore);
            this.panel1.Controls.Add(this.buttonCloseIt);
            this.panel1.Location = new System.Drawing.Point(-5, 210);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(501, 67);
            this.panel1.TabIndex = 3;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(407, 11);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 2;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnIgnore.Location = new System.Drawing.Point(254, 11);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(111, 23);
            this.btnIgnore.TabIndex = 1;
            this.btnIgnore.Text = "No - Ignore";
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
            // 
            // buttonCloseIt
            // 
            this.buttonCloseIt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCloseIt.Location = new System.Drawing.Point(117, 11);
            this.buttonCloseIt.Name = "buttonCloseIt";
            this.buttonCloseIt.Size = new System.Drawing.Size(118, 23);
            this.buttonCloseIt.TabIndex = 0;
            this.buttonCloseIt.Text = "Yes - Close It";
            this.buttonCloseIt.UseVisualStyleBackColor = true;
            this.buttonCloseIt.Click += new System.EventHandler(this.buttonCloseIt_Click);
            // 
            // labelCloseItNow
            // 
            this.labelCloseItNow.AutoSize = true;
            this.labelCloseItNow.Location = new System.Drawing.Point(53, 167);
            this.labelCloseItNow.Name = "labelCloseItNow";
            this.labelCloseItNow.Size = new System.Drawing.Size(233, 13);
            this.labelCloseItNow.TabIndex = 4;
            this.labelCloseItNow.Text = "Do you want to close it before starting CET?";
            // 
            // IncompatibleSoftwareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Mitavan.CETLauncher.Properties.Resources.installer_banner;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(489, 256);
            this.Controls.Add(this.labelCloseItNow);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelThisSoftwareIsKnownTo);
            this.Controls.Add(this.labelIncompatibleSoftwareDetected);
            this.Controls.Add(this.labelSoftwareDescription);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "IncompatibleSoftwareForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CET - Incompatible software detected";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
