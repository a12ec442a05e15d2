/*
 * Picks the installed instance to use, either the one named by /versionid or the one inferred from
 * this executable's location, then takes one of three paths. With /requestPermissions it runs the
 * elevation form under a named mutex, so concurrent requests exit early. With no instance found it
 * only shows the banner form. Otherwise it waits for storage, checks for incompatible software and
 * launches the designer with the remaining arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Mitavan.CETLauncher.ApplicationLogic;
using Mitavan.Utils;

namespace Mitavan.CETLauncher
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            var parser = new CommandLineReader(args);
            string versionId = parser.GetArgValue("/versionid");
            List<string> filteredArgs = new List<string>();
            foreach (var arg in args)
            {
                // Every argument starting with /versionid is dropped whatever follows it, so it
                // never reaches the designer's command line.
                if (arg.StartsWith("/versionid"))
                {
                    continue;
                }
                // Quoting keeps an argument with a space as one argument on the designer's command
                // line; for example, C:\My Files\a.txt becomes "C:\My Files\a.txt".
                if (arg.Contains(' '))
                {
                    filteredArgs.Add('"' + arg + '"');
                }
                else
                {
                    filteredArgs.Add(arg);
                }
            }

            InstalledInstance instance;
            // An explicit version id wins; otherwise the instance is inferred from where this
            // executable runs, and either lookup can give null.
            if (!string.IsNullOrEmpty(versionId))
            {
                instance = InstalledInstance.GetByVersionId(versionId);
            }
            else
            {
                instance = InstalledInstance.GetCurrent();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Matched exactly against the filtered list, where /requestPermissions stays; this
            // branch never launches the designer.
            if (filteredArgs.Contains("/requestPermissions"))
            {
                // Created without initial ownership; WaitOne(100) gives a running holder 100 ms
                // before this process gives up and exits.
                Mutex mutex = new Mutex(false, "CETLauncherRequestPermissions");
                bool ownsMutex = false;
                try
                {
                    ownsMutex = mutex.WaitOne(100);
                    if (!ownsMutex)
                    {
                        // No need to re-process, already running
                        return;
                    }

                    var form = new ElevatorForm(instance);
                    // When already elevated and not told to prompt anyway, the commands run at
                    // once without UI. Otherwise the form is shown only if it has items to review,
                    // so nothing appears when there is nothing to do.
                    if (ElevatorForm.IsElevated() && !parser.HasArgument("/promptEvenIfElevated"))
                    {
                        form.ExecuteCommands();
                    }
                    else
                    {
                        // Prompt user to elevate
                        if ((form != null) && form.HasItemsToReview)
                        {
                            Application.Run(form);
                        }
                    }
                }
                finally
                {
                    // Released only if acquired, because releasing a mutex this thread does not
                    // own throws; disposed in every case.
                    if (ownsMutex)
                    {
                        mutex.ReleaseMutex();
                    }
                    mutex.Dispose();
                }
            }
            else if (instance == null)
            {
                // With no instance found, only the banner form appears and the designer is not
                // started.
                Application.Run(new CETLauncherForm());
            }
            else
            {
                // Either gate can end startup: the preparing dialog closed without OK, or Cancel
                // on the incompatible-software check.
                bool allowStart = PreparingForLaunchForm.AllowStart(instance);
                if (!allowStart)
                {
                    return;
                }
                DialogResult dialogResult = IncompatibleSoftwareForm.CheckForIncompatibleSoftware();
                if (dialogResult == DialogResult.Cancel)
                {
                    return;
                }
                instance.LaunchCETDesigner(filteredArgs);
                // The welcome stays up until the application's first start is done or the user
                // closes it.
                FirstInstallForm.FirstInstallCompleted(instance);
            }
        }
    }
}
