/*
 * Holds the launch back while storage that the redirected documents folder depends on is still
 * connecting, and shows a marquee dialog during the wait. AllowStart checks readiness once. Only
 * if that check fails does it show the form modally; there a 100 ms timer repeats the check and
 * closes the dialog with OK as soon as it passes. Readiness depends on MountStatus values under
 * the Amazon AppStream storage registry keys, and only when the startup arguments set
 * RedirectCETDocumentsFolder.
 */
using System;
using System.Windows.Forms;
using Mitavan.CETLauncher.ApplicationLogic;

namespace Mitavan.CETLauncher
{
    public partial class PreparingForLaunchForm : CETBaseForm
    {
        /// <summary>
        /// Windows Forms timer, so ticks run on the UI thread and arrive only while a message loop
        /// runs, which here means during ShowDialog.
        /// </summary>
        Timer closeIfReadyTimer = new Timer();
        InstalledInstance instance = null;
        Mitavan.CETLauncher.ApplicationLogic.Data.CETStartupArguments startupArgs = null;

        /// <summary>
        /// Uses the settings loaded from disk with false first, then with true, then fresh
        /// defaults. With a null instance, startupArgs stays null and ReadyForLaunch always reports
        /// ready.
        /// </summary>
        public PreparingForLaunchForm(InstalledInstance instance)
        {
            InitializeComponent();
            this.instance = instance;
            if (instance != null)
            {
                this.startupArgs = Mitavan.CETLauncher.ApplicationLogic.Data.CETStartupArguments.LoadFromDisk(instance, false);
                if (this.startupArgs == null)
                {
                    this.startupArgs = Mitavan.CETLauncher.ApplicationLogic.Data.CETStartupArguments.LoadFromDisk(instance, true);
                }
                if (this.startupArgs == null)
                {
                    this.startupArgs = new ApplicationLogic.Data.CETStartupArguments(instance);
                }
            }

            // Started here, before the form is shown; the first tick can arrive only once
            // ShowDialog pumps messages.
            this.closeIfReadyTimer.Interval = 100;
            this.closeIfReadyTimer.Tick += CloseIfReadyTimer_Tick;
            this.closeIfReadyTimer.Start();
        }

        /// <summary>
        /// Closing with DialogResult OK is what makes AllowStart return true; stopping first keeps
        /// a later tick from running the close again.
        /// </summary>
        void CloseIfReadyTimer_Tick(object sender, EventArgs e)
        {
            if (ReadyForLaunch())
            {
                this.closeIfReadyTimer.Stop();
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Returns false only when the documents folder is redirected and some
        /// Storage\&lt;key&gt;\&lt;mount&gt; key reports MountStatus 1 or 4, and in that case it
        /// shows the waiting text. A missing registry key means ready. Any exception is swallowed
        /// and also treated as ready, for example a missing MountStatus value, which makes the int
        /// cast throw.
        /// </summary>
        public bool ReadyForLaunch()
        {
            try
            {
                if ((this.instance != null) && (this.startupArgs != null))
                {
                    if (!string.IsNullOrEmpty(this.startupArgs.RedirectCETDocumentsFolder))
                    {
                        using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Amazon\AppStream\Storage"))
                        {
                            if (regkey != null)
                            {
                                foreach (var subKeyName in regkey.GetSubKeyNames())
                                {
                                    using (var subRegKey = regkey.OpenSubKey(subKeyName))
                                    {
                                        foreach (var mountName in subRegKey.GetSubKeyNames())
                                        {
                                            using (var mountKey = subRegKey.OpenSubKey(mountName))
                                            {
                                                int mountStatus = (int)mountKey.GetValue("MountStatus");
                                                if (mountStatus == 1 || mountStatus == 4)
                                                {
                                                    string displayName = mountName;
                                                    // Only the HomeFolder mount gets a friendlier
                                                    // display name; every other mount shows its registry
                                                    // key name.
                                                    if (mountName == "HomeFolder")
                                                    {
                                                        displayName = "Amazon Home Folder";
                                                    }
                                                    SetProgressText($"Waiting for connection to {displayName}...");
                                                    return false;
                                                }
                                                    
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return true;
        }

        public void SetProgressText(string text)
        {
            this.labelDetails.Text = text;
        }

        /// <summary>
        /// Building the form starts its timer, and one synchronous check follows. When storage is
        /// already ready, true comes back without showing anything. Otherwise the dialog waits, and
        /// closing it in any way other than the timer leaves a non-OK result that blocks the
        /// launch.
        /// </summary>
        public static bool AllowStart(InstalledInstance instance)
        {
            PreparingForLaunchForm form = new PreparingForLaunchForm(instance);
            if (!form.ReadyForLaunch())
            {
                return (form.ShowDialog() == System.Windows.Forms.DialogResult.OK);
            }
            // No need to wait, launch now
            return true;
        }
    }
}
