using System;
using System.Windows.Forms;
using System.IO;

namespace Mitavan.CETHelper
{
    public partial class BrowseButton : Button
    {
        /// <summary>
        /// Button that opens a folder picker and writes the chosen folder into EditingTextBox; it
        /// does nothing until EditingTextBox is set.
        /// </summary>
        public BrowseButton()
        {
            InitializeComponent();

            Text = "...";
            Width = 50;

            Click += BrowseButton_Click;
        }

        public TextBox EditingTextBox { get; set; }

        public event EventHandler BrowseCompleted;

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            if (EditingTextBox == null) return;

            FolderBrowserDialog bwd = new FolderBrowserDialog();

            string path = EditingTextBox.Text;
            if (!string.IsNullOrEmpty(path))
            {
                // make sure the search path is still existing and 
                // is not a file name.
                // Example: The same textbox/folder may be used to browse for a file, then for a folder.
                try
                {
                    // Walks up at most 10 parent levels until a folder exists. GetDirectoryName
                    // returns null at a root, which ends the search through Directory.Exists(null)
                    // being false.
                    for (int i = 0; i < 10; ++i)
                    {
                        if (Directory.Exists(path))
                            break;
                        path = Path.GetDirectoryName(path);
                    }
                }
                catch (Exception)
                {
                    // ignore - bad path
                }
                bwd.SelectedPath = path;
            }

            // BrowseCompleted is raised only when the user confirms, after the text box already
            // holds the new path.
            if (bwd.ShowDialog() == DialogResult.OK)
            {
                EditingTextBox.Text = bwd.SelectedPath;
                if (BrowseCompleted != null)
                    BrowseCompleted(this, new EventArgs());
            }
            bwd.Dispose();
        }
    }
}
