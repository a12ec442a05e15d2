/*
 * Base window that gives every derived form the icon of the running executable. The icon is
 * extracted once and cached in a static field shared by all instances.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Mitavan.CETLauncher
{
    public class CETBaseForm : Form
    {
        /// <summary>
        /// The icon is extracted lazily. The cache stays null until an extraction succeeds, so a
        /// skipped or failed attempt is tried again on the next read. Any exception is swallowed
        /// and the current cached value is returned.
        /// </summary>
        private static Icon HostIcon
        {
            get
            {
                try
                {
                    if (_hostIcon == null)
                    {
                        var executablePath = Application.ExecutablePath;
                        if (!String.IsNullOrEmpty(executablePath) && File.Exists(executablePath))
                        {
                            var icon = Icon.ExtractAssociatedIcon(executablePath);
                            if (icon != null)
                            {
                                _hostIcon = icon;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
                return _hostIcon;
            }
        }
        private static Icon _hostIcon = null;
        private IContainer components = null;

        public CETBaseForm()
        {
            InitializeComponent();
            // The first form constructed triggers the extraction. Later forms reuse the cached
            // icon, and a null result is assigned as is.
            Icon = HostIcon;
        }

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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "CETBaseForm";
        }
    }
}
