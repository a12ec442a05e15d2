namespace CETHelper.ApplicationLogic.Workers
{
   using System;
   using System.Linq;
   using System.Diagnostics;

   /// <summary>
   /// Kills all processes whose executable lives in the instance's
   /// app data dir or runtime bin dir.
   /// </summary>
   internal class KillProcessesWorker : Worker
   {
      public KillProcessesWorker(InstallHelperMachine host)
         : base(host)
      {
      }

      public override void Execute()
      {
         killLockingProcesses();
      }

      void killLockingProcesses()
      {
         WriteToLog("* Killing locking processes..");

         bool processKilled = false;

         // Lower-cased paths are compared as prefixes, so the match ignores case. Each ends at a
         // backslash, so a sibling folder whose name starts with the same text does not match.
         string appDataDirLowered = Args.AppDataDir.ToLower().TrimEnd('\\') + "\\";
         string programFilesDirLowered = Args.InstalledInstanceData.InstalledRuntimeBinFolder.ToLower().TrimEnd('\\') + "\\";

         // Two full passes over the process list. A process killed in the first pass may still be
         // listed in the second, where Kill fails and is ignored.
         for (int pass = 1; pass <= 2; pass++)
         {
            // Loop through all processes, check if one of the process's file is a lock in dirs that belongs to this CET instance..
            foreach (Process process in Process.GetProcesses())
            {
               // MainModule throws for processes that can't be inspected, and the catch skips
               // them. The self check compares names, so every process with this helper's name is
               // spared.
               try
               {
                  // We can't exit too quickly, so we may try to kill the same process in different passes..

                  // Check if it lives in the .runtime dir we want to remove or if it lives in any of the containing data dirs..
                  string executablePath = process.MainModule.FileName.ToLower();

                  // Skip current process..
                  if (process.ProcessName == Process.GetCurrentProcess().ProcessName)
                  {
                     continue;
                  }

                  // Skip the CETService..
                  if (executablePath.Contains("cetservice"))
                  {
                     continue;
                  }

                  // Anything whose path contains "cetservice" was already skipped, so the
                  // background service survives even inside these folders.
                  if (executablePath.StartsWith(appDataDirLowered) || executablePath.StartsWith(programFilesDirLowered))
                  {
                     process.Kill();
                     processKilled = true;
                     WriteToLog("Killed process: " + executablePath);

                     // Waits up to 10 seconds per killed process. A timeout only logs a warning.
                     int waitForExitTimeout = 10;
                     if (!process.WaitForExit(waitForExitTimeout * 1000))
                     {
                        WriteToLog("Warning: Process was still alive after " + waitForExitTimeout + " seconds: " + executablePath);
                     }
                  }
               }
               catch (Exception)
               {
               }
            }
         }

         if (!processKilled)
         {
            WriteToLog("No locking processes found.");
         }

         WriteToLog();
      }
   }
}
