namespace CETHelper.ApplicationLogic.Workers
{
	using System;
	using System.Linq;
	using Microsoft.Win32;
	using System.Diagnostics;
	using System.Security.Cryptography;

   internal class UninstallWorker : Worker
   {
      public UninstallWorker(InstallHelperMachine host)
         : base(host)
      {
      }

      public override void Execute()
      {
			// Stop CETService..
			try
			{
				WriteToLog("Stopping CETService");
				// The stop gets up to 5 seconds before delete is requested. Failures are logged,
				// and the uninstall still goes ahead.
				Process stopCETServiceProcess = Process.Start("sc", "stop CETService");
				stopCETServiceProcess.WaitForExit(5000);

				WriteToLog("Uninstalling CETService");
				Process.Start("sc", "delete CETService");
			}
			catch (Exception ex)
			{
				WriteToLog("Exception occured when trying to uninstall CETService: " + ex.Message);
			}

			// Start MSIexec process that will actually uninstall the given instance..
			WriteToLog("Calling uninstall for instance " + Host.Args.InstallId);
         // Quotes are stripped so the id stays one quoted argument. A null id becomes an empty
         // string.
         Process.Start("msiexec", "/uninstall \"" + (Host.Args.InstallId ?? "").Replace("\"", "") + "\" /passive");

         // We're done, exit application. MSIexec will handle the actual uninstall from here on.
			System.Windows.Forms.Application.Exit();
      }
   }
}
