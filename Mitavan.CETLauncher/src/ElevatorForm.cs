/*
 * Shows the user the commands queued in a request file inside the write folder and, after the user
 * confirms, runs each one with elevated rights. Opening the form claims the request by renaming
 * elevreq.dat to elevreq_locked.dat. It then reads the lines, drops duplicates, and fills the
 * grid; if nothing is left, the form closes itself. OK renames the locked file to elevreq_ok.dat,
 * runs the commands already held in memory, and deletes that file. ExecuteCommandsFromFileIfAny
 * runs a given file's commands directly, without the review step.
 */
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.CETLauncher.ApplicationLogic.Data;
using Mitavan.CETLauncher.Properties;
using Mitavan.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

namespace Mitavan.CETLauncher
{
    public class ElevatorForm : CETBaseForm
    {
        /// <summary>
        /// The three names mark the request's stages: pending, claimed by an open form, and being
        /// executed.
        /// </summary>
        private const string COMMAND_FILE_NAME = "elevreq.dat";
        private const string COMMAND_FILE_LOCKED_NAME = "elevreq_locked.dat";
        private const string COMMAND_FILE_OK_NAME = "elevreq_ok.dat";

        private InstalledInstance instance;

        private Label labelPermissionRequested;
        private System.Windows.Forms.Panel panel1;
        private Button btnCancel;
        private Button btnShowDetails;
        private Button buttonOK;
        private Label labelClickOKToProceed;
        private DataGridView gridViewItems;
        private DataGridViewTextBoxColumn colExtension;
        private DataGridViewTextBoxColumn colCommand;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label labelCETDesignerExtension;
        private Label labelExtensionName;
        private Label labelIsRequesting;
        /// <summary>
        /// Filled by init, then read by HasItemsToReview and ExecuteCommands.
        /// </summary>
        private List<ElevatorCommand> itemsToReview = new List<ElevatorCommand>();
        private IContainer components = null;

        /// <summary>
        /// init must run after InitializeComponent because it fills the designer's controls. A
        /// Height of 300 is the collapsed size that btnShowDetails_Click compares against.
        /// </summary>
        public ElevatorForm(InstalledInstance instance)
        {
            this.instance = instance;

            InitializeComponent();

            Height = 300;

            init();

            TopMost = true;
        }

        public bool HasItemsToReview
        {
            get
            {
                return itemsToReview.Count > 0;
            }
        }

        /// <summary>
        /// Starts from the expanded %CM_WRITE% variable. Whenever the instance has startup
        /// arguments, their write folder replaces that value unconditionally.
        /// </summary>
        private string getWriteFolder()
        {
            string writeFolder = Environment.ExpandEnvironmentVariables("%CM_WRITE%");

            if (instance != null)
            {
                var args = instance.GetStartupArguments();
                if (args != null)
                {
                    writeFolder = args.GetWriteFolder();
                }
            }

            return writeFolder;
        }

        /// <summary>
        /// Claims the pending request, loads its commands into itemsToReview and the grid, and sets
        /// the extension label. A missing folder or request file leaves the grid unbound.
        /// </summary>
        private void init()
        {
            var writeFolder = getWriteFolder();
            string extension = null;

            if (!String.IsNullOrEmpty(writeFolder) && Directory.Exists(writeFolder))
            {
                var commandFilePath = Path.Combine(writeFolder, COMMAND_FILE_NAME);
                if (File.Exists(commandFilePath))
                {
                    var commandFilePathLocked = Path.Combine(writeFolder, COMMAND_FILE_LOCKED_NAME);

                    // File.Move throws when the target exists, so a locked file left over from an
                    // earlier request is removed first.
                    if (File.Exists(commandFilePathLocked))
                    {
                        File.Delete(commandFilePathLocked);
                    }

                    // After the rename, the pending name no longer exists, so another reader of
                    // elevreq.dat will not find this request.
                    File.Move(commandFilePath, commandFilePathLocked);
                    
                    itemsToReview.Clear();
                    itemsToReview.AddRange(readCommandsFromFile(commandFilePathLocked));

                    if (itemsToReview.Count > 0)
                    {
                        var dataTable = new DataTable();
                        dataTable.Columns.Add("Extension");
                        dataTable.Columns.Add("Command");

                        foreach (var item in itemsToReview)
                        {
                            var row = dataTable.NewRow();
                            row["Extension"] = item.Extension;

                            // The label later shows the last non-empty extension among the items.
                            if (!String.IsNullOrEmpty(item.Extension))
                            {
                                extension = item.Extension;
                            }

                            // syncCmd and asyncCmd rows show the raw command line from Arg1. Other
                            // commands show their name followed by the non-empty arguments, for
                            // example "fileCopy a b replaceExisting".
                            switch (item.Command)
                            {
                                case "syncCmd":
                                case "asyncCmd":
                                    row["Command"] = item.Arg1;
                                    break;
                                default:
                                    string argStr = item.Command;
                                    foreach (var arg in new string[] { item.Arg1, item.Arg2, item.Arg3, item.Arg4 })
                                    {
                                        if (!String.IsNullOrEmpty(arg))
                                        {
                                            argStr = argStr + " " + arg;
                                        }
                                    }
                                    row["Command"] = argStr;
                                    break;
                            }
                            dataTable.Rows.Add(row);
                        }
                        gridViewItems.DataSource = dataTable;
                        gridViewItems.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                    }
                    else
                    {
                        // An empty command list leaves no data source, which makes the form close
                        // below.
                        gridViewItems.DataSource = null;
                    }
                }
            }

            // Takes the text between the first and second dots when enough characters follow each
            // dot, then capitalises it. For example, "cm.kitchen.ext" becomes "kitchen" and then
            // "Kitchen"; "abc" becomes "Abc".
            if (!String.IsNullOrEmpty(extension))
            {
                var nameSplit = extension;
                if (nameSplit.Contains('.'))
                {
                    // The +2 test requires at least two characters after the dot before cutting
                    // there.
                    if (nameSplit.IndexOf('.') + 2 < nameSplit.Length)
                    {
                        nameSplit = nameSplit.Substring(nameSplit.IndexOf('.') + 1);
                        if (nameSplit.Contains('.'))
                        {
                            if (nameSplit.IndexOf('.') + 2 < nameSplit.Length)
                            {
                                nameSplit = nameSplit.Substring(0, nameSplit.IndexOf('.'));
                            }
                        }
                    }
                }

                // A one-character name is left as is, without capitalisation.
                if (nameSplit.Length > 1)
                {
                    nameSplit = nameSplit.Substring(0, 1).ToUpper() + nameSplit.Substring(1);
                }

                labelExtensionName.Text = nameSplit;
            }
            else
            {
                labelExtensionName.Text = "";
            }

            // DataSource is also null when the folder or the request file is missing, so the form
            // closes whenever there is nothing to confirm. Callers can check HasItemsToReview.
            if (gridViewItems.DataSource == null)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Parses each line with ElevatorCommand.FromLine. Only the first occurrence of an exact
        /// line is kept, so a repeated request appears and runs once.
        /// </summary>
        private static List<ElevatorCommand> readCommandsFromFile(string filePath)
        {
            var itemsToReturn = new List<ElevatorCommand>();

            var lines = File.ReadAllLines(filePath);

            var uniques = new HashSetEx<string>();

            foreach (var line in lines)
            {
                if (uniques.Contains(line))
                {
                    continue;
                }

                uniques.Add(line);

                var elevatorCommand = ElevatorCommand.FromLine(line);

                // servicePing and fileSetExecute lines are dropped, so they are neither shown nor
                // run.
                if (elevatorCommand.Command != "servicePing" &&
                    elevatorCommand.Command != "fileSetExecute")
                {
                    itemsToReturn.Add(elevatorCommand);
                }
            }

            return itemsToReturn;
        }

        /// <summary>
        /// Runs the file's commands without showing the form, then deletes the file. A missing file
        /// does nothing.
        /// </summary>
        public static void ExecuteCommandsFromFileIfAny(string cmdFilePath)
        {
            if (File.Exists(cmdFilePath))
            {
                var itemsToExecute = readCommandsFromFile(cmdFilePath);

                executeCommands(itemsToExecute);

                File.Delete(cmdFilePath);
            }
        }

        /// <summary>
        /// True for null, or for text containing none of these characters: double quote, percent,
        /// CR, LF, NUL.
        /// </summary>
        private static bool isSafeCmdArg(string arg)
        {
            return arg == null || arg.IndexOfAny(new[] { '"', '%', '\r', '\n', '\0' }) < 0;
        }

        private static void executeCommands(List<ElevatorCommand> itemsToExecute)
        {
            foreach (var item in itemsToExecute)
            {
                bool isShellCommand = item.Command != "syncCmd" && item.Command != "asyncCmd";
                // Commands other than syncCmd and asyncCmd are skipped when Arg1 or Arg2 contains
                // one of those characters.
                if (isShellCommand && !(isSafeCmdArg(item.Arg1) && isSafeCmdArg(item.Arg2)))
                {
                    continue;
                }

                bool isAsync = false;
                var psInfo = new ProcessStartInfo();
                // The runas verb requests elevation and works only with UseShellExecute, so each
                // command starts as its own elevated process.
                psInfo.Verb = "runas";
                psInfo.UseShellExecute = true;

                // File and directory commands run as a hidden cmd /c command line. syncCmd and
                // asyncCmd replace the file name, the arguments and the window style below.
                psInfo.FileName = "cmd";
                psInfo.WindowStyle = ProcessWindowStyle.Hidden;

                switch (item.Command)
                {
                    case "syncCmd":
                    case "asyncCmd":
                        string path = item.Arg1;
                        string args = "";

                        // Splits a quoted program path from its arguments. For `"C:\A B\x.exe"
                        // -v`, the closing quote is at index 13, so the path is `C:\A B\x.exe` (12
                        // chars) and the arguments start at 12 + 3 = 15, giving "-v".
                        if (path.StartsWith("\""))
                        {
                            path = path.Substring(1, path.IndexOf('"', 2) - 1);
                            if (item.Arg1.Length >= path.Length + "\"\" ".Length)
                            {
                                args = item.Arg1.Substring(path.Length + "\"\" ".Length);
                            }
                        }
                        else
                        {
                            // An unquoted line splits at the first space after index 0: "notepad
                            // a.txt" gives the path "notepad" and the arguments "a.txt". With no
                            // space, the whole of Arg1 is the path and there are no arguments.
                            var spaceIndex = path.IndexOf(' ', 1);
                            if (spaceIndex > 0)
                            {
                                path = path.Substring(0, spaceIndex);
                                args = item.Arg1.Substring(path.Length + 1);
                            }
                        }

                        psInfo.FileName = path;
                        psInfo.Arguments = args;
                        psInfo.WindowStyle = ProcessWindowStyle.Normal;
                        if (item.Command == "asyncCmd")
                        {
                            isAsync = true;
                        }
                        break;

                    case "directoryCreate":
                        psInfo.Arguments = "/c mkdir \"" + item.Arg1 + "\"";
                        break;

                    case "directoryRemove":
                        psInfo.Arguments = "/c rmdir /s /q \"" + item.Arg1 + "\"";
                        break;

                    case "fileMove":
                        // The overwrite switch is /Y only when Arg3 is exactly "replaceExisting";
                        // any other value passes /-Y.
                        var moveOverwriteSwitch = item.Arg3 == "replaceExisting" ? "/Y" : "/-Y";
                        psInfo.Arguments = "/c move " + moveOverwriteSwitch + " \"" + item.Arg1 + "\" \"" + item.Arg2 + "\"";
                        break;

                    case "fileCopy":
                        var copyOverwriteSwitch = item.Arg3 == "replaceExisting" ? "/Y" : "/-Y";
                        psInfo.Arguments = "/c copy " + copyOverwriteSwitch + " \"" + item.Arg1 + "\" \"" + item.Arg2 + "\"";
                        break;

                    case "fileDelete":
                        psInfo.Arguments = "/c del /f /q \"" + item.Arg1 + "\"";
                        break;
                }

                // An empty file name skips the start.
                if (!String.IsNullOrEmpty(psInfo.FileName))
                {
                    // Process.Start may return null with shell execute. Synchronous commands are
                    // awaited, so they finish in list order; asyncCmd processes are left running.
                    var p = Process.Start(psInfo);
                    if (p != null)
                    {
                        if (!isAsync)
                        {
                            p.WaitForExit();
                        }
                        p.Dispose();
                    }
                }

            }
        }

        /// <summary>
        /// Toggles between the collapsed 300 height with the grid hidden and the expanded 500
        /// height with the grid shown.
        /// </summary>
        private void btnShowDetails_Click(object sender, EventArgs e)
        {
            if (Height <= 300)
            {
                Height = 500;
                btnShowDetails.Text = "Hide Details";
                gridViewItems.Show();
            }
            else
            {
                Height = 300;
                btnShowDetails.Text = "Show Details";
                gridViewItems.Hide();
            }
        }

        /// <summary>
        /// Moves the claimed file to the ok name, runs itemsToReview, and deletes the ok file.
        /// Returns true only when the write folder exists and no exception occurs. Any exception is
        /// swallowed, and the result is false.
        /// </summary>
        public bool ExecuteCommands()
        {
            try
            {
                var writeFolder = getWriteFolder();

                if (!String.IsNullOrEmpty(writeFolder)
                    && Directory.Exists(writeFolder))
                {
                    var commandFilePath = Path.Combine(writeFolder, COMMAND_FILE_LOCKED_NAME);
                    var commandFilePathOk = Path.Combine(writeFolder, COMMAND_FILE_OK_NAME);

                    if (File.Exists(commandFilePath))
                    {
                        if (File.Exists(commandFilePathOk))
                        {
                            File.Delete(commandFilePathOk);
                        }
                        File.Move(commandFilePath, commandFilePathOk);
                    }

                    // The commands run are those read and shown when the form opened, whatever
                    // the file holds now.
                    executeCommands(itemsToReview);
                    // File.Delete does nothing for an absent file, so this step also passes when
                    // no locked file was there to rename.
                    File.Delete(commandFilePathOk);

                    return true;
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// The form closes only when execution reports success; otherwise it stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (ExecuteCommands())
                {
                    Close();
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Reports whether the current Windows identity is in the built-in Administrators role.
        /// </summary>
        public static bool IsElevated()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Closes without running anything. The claimed elevreq_locked.dat stays in place until a
        /// later request replaces it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElevatorForm));
            this.labelPermissionRequested = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnShowDetails = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelClickOKToProceed = new System.Windows.Forms.Label();
            this.gridViewItems = new System.Windows.Forms.DataGridView();
            this.colExtension = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCommand = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelCETDesignerExtension = new System.Windows.Forms.Label();
            this.labelExtensionName = new System.Windows.Forms.Label();
            this.labelIsRequesting = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewItems)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelPermissionRequested
            // 
            this.labelPermissionRequested.AutoSize = true;
            this.labelPermissionRequested.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPermissionRequested.Location = new System.Drawing.Point(38, 72);
            this.labelPermissionRequested.Name = "labelPermissionRequested";
            this.labelPermissionRequested.Size = new System.Drawing.Size(119, 13);
            this.labelPermissionRequested.TabIndex = 1;
            this.labelPermissionRequested.Text = "Permission requested";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnShowDetails);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Location = new System.Drawing.Point(-5, 442);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(796, 67);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(677, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnShowDetails
            // 
            this.btnShowDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowDetails.Location = new System.Drawing.Point(392, 11);
            this.btnShowDetails.Name = "btnShowDetails";
            this.btnShowDetails.Size = new System.Drawing.Size(111, 23);
            this.btnShowDetails.TabIndex = 1;
            this.btnShowDetails.Text = "Show Details";
            this.btnShowDetails.UseVisualStyleBackColor = true;
            this.btnShowDetails.Click += new System.EventHandler(this.btnShowDetails_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Image = global::Mitavan.CETLauncher.Properties.Resources.elevation_shield;
            this.buttonOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOK.Location = new System.Drawing.Point(549, 11);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelClickOKToProceed
            // 
            this.labelClickOKToProceed.AutoSize = true;
            this.labelClickOKToProceed.Location = new System.Drawing.Point(52, 131);
            this.labelClickOKToProceed.Name = "labelClickOKToProceed";
            this.labelClickOKToProceed.Size = new System.Drawing.Size(424, 13);
            this.labelClickOKToProceed.TabIndex = 5;
            this.labelClickOKToProceed.Text = "Click \'OK\' to proceed or \'Show Details\' to see which commands the request is for" +
    ".";
            // 
            // gridViewItems
            // 
            this.gridViewItems.AllowUserToAddRows = false;
            this.gridViewItems.AllowUserToDeleteRows = false;
            this.gridViewItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridViewItems.BackgroundColor = System.Drawing.Color.White;
            this.gridViewItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridViewItems.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridViewItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colExtension,
            this.colCommand});
            this.gridViewItems.Location = new System.Drawing.Point(55, 175);
            this.gridViewItems.Name = "gridViewItems";
            this.gridViewItems.RowHeadersVisible = false;
            this.gridViewItems.Size = new System.Drawing.Size(669, 225);
            this.gridViewItems.TabIndex = 6;
            this.gridViewItems.Visible = false;
            // 
            // colExtension
            // 
            this.colExtension.DataPropertyName = "Extension";
            this.colExtension.HeaderText = "Extension";
            this.colExtension.Name = "colExtension";
            this.colExtension.ReadOnly = true;
            this.colExtension.Width = 150;
            // 
            // colCommand
            // 
            this.colCommand.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colCommand.DataPropertyName = "Command";
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colCommand.DefaultCellStyle = dataGridViewCellStyle1;
            this.colCommand.HeaderText = "Command";
            this.colCommand.Name = "colCommand";
            this.colCommand.ReadOnly = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.labelCETDesignerExtension);
            this.flowLayoutPanel1.Controls.Add(this.labelExtensionName);
            this.flowLayoutPanel1.Controls.Add(this.labelIsRequesting);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(53, 102);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(597, 19);
            this.flowLayoutPanel1.TabIndex = 7;
            // 
            // labelCETDesignerExtension
            // 
            this.labelCETDesignerExtension.AutoSize = true;
            this.labelCETDesignerExtension.Location = new System.Drawing.Point(0, 0);
            this.labelCETDesignerExtension.Margin = new System.Windows.Forms.Padding(0);
            this.labelCETDesignerExtension.Name = "labelCETDesignerExtension";
            this.labelCETDesignerExtension.Size = new System.Drawing.Size(79, 13);
            this.labelCETDesignerExtension.TabIndex = 5;
            this.labelCETDesignerExtension.Text = "CET extension";
            // 
            // labelExtensionName
            // 
            this.labelExtensionName.AutoSize = true;
            this.labelExtensionName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExtensionName.Location = new System.Drawing.Point(79, 0);
            this.labelExtensionName.Margin = new System.Windows.Forms.Padding(0);
            this.labelExtensionName.Name = "labelExtensionName";
            this.labelExtensionName.Size = new System.Drawing.Size(27, 13);
            this.labelExtensionName.TabIndex = 6;
            this.labelExtensionName.Text = "____";
            // 
            // labelIsRequesting
            // 
            this.labelIsRequesting.AutoSize = true;
            this.labelIsRequesting.Location = new System.Drawing.Point(106, 0);
            this.labelIsRequesting.Margin = new System.Windows.Forms.Padding(0);
            this.labelIsRequesting.Name = "labelIsRequesting";
            this.labelIsRequesting.Size = new System.Drawing.Size(326, 13);
            this.labelIsRequesting.TabIndex = 7;
            this.labelIsRequesting.Text = "is requesting permission to perform commands on the system.";
            // 
            // ElevatorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(784, 488);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.gridViewItems);
            this.Controls.Add(this.labelClickOKToProceed);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelPermissionRequested);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ElevatorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CET - Permission requested";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridViewItems)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
