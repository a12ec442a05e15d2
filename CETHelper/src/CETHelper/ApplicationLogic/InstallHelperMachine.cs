/*
 * Turns the flags in InstallHelperArgs into an ordered list of workers at construction and runs
 * them in that order through ExecuteAll. Each worker reads the shared Args and reports through
 * WriteToLog. Depending on DirectOutputToLogFileInTemp at the time of each call, log output goes
 * either to a text file in the temp dir or to an in-memory list.
 */
namespace CETHelper.ApplicationLogic
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using CETHelper.ApplicationLogic.Workers;

   internal class InstallHelperMachine
   {
      public InstallHelperArgs Args { get; private set; }
      public List<Worker> Workers { get; private set; }

      public bool DirectOutputToLogFileInTemp { get; set; }

      List<LogEntry> logEntries = new List<LogEntry>();
      string logFileName = null;

      public InstallHelperMachine(InstallHelperArgs args)
      {
         Args = args;

         init(); 
      }

      void init()
      {
         // Build list of what tasks to run..

         Workers = new List<Worker>();

         // Process killing comes first whenever user files are about to be reset or an instance
         // launched, so nothing from this instance holds files open; uninstall is always added
         // last.
         if (Args.DoCleanUpUserFiles || Args.DoCETLaunch || Args.DoKillProcesses)
         {
            Workers.Add(new KillProcessesWorker(this));
         }

         if (Args.DoCleanUpUserFiles)
         {
            Workers.Add(new FactoryResetWorker(this));
         }

         if (Args.DoCETLaunch)
         {
            Workers.Add(new CETLaunchWorker(this));
         }

         if (Args.DoUninstall)
         {
            Workers.Add(new UninstallWorker(this));
         }
      }

      public void ExecuteAll()
      {
         foreach (Worker worker in Workers)
         {
            worker.Execute();
         }
      }

      public void WriteToLog(string message = null)
      {
         message = message ?? "";

         // Write to log file in Temp directory..
         if (DirectOutputToLogFileInTemp)
         {
            // The file is created on the first write: a fresh temp file is renamed, e.g.
            // tmpAB12.tmp to CETHelperLog_tmpAB12.txt. If that fails, the message is dropped and
            // the next call tries again.
            if (logFileName == null)
            {
               try
               {
                  string tmpFile = Path.GetTempFileName();
                  string newTmpFile = Path.Combine(Path.GetDirectoryName(tmpFile), "CETHelperLog_" + Path.GetFileNameWithoutExtension(tmpFile) + ".txt");
                  File.Move(tmpFile, newTmpFile);
                  logFileName = newTmpFile;
               }
               catch (Exception) // Couldn't create log file..
               {
               }
            }

            if (logFileName != null)
            {
               try
               {
                  File.AppendAllText(logFileName, message + Environment.NewLine);
               }
               catch (Exception) // Couldn't write to log file..
               {
               }
            }
         }
         else // Write internal log..
         {
            LogEntry entry = new LogEntry() { Message = message, TimeStamp = DateTime.Now };
            // Only entries written while file output is off are kept here for GetLogCount and
            // GetLogEntry.
            logEntries.Add(entry);
         }
      }

      public int GetLogCount()
      {
         return logEntries.Count;
      }

      public LogEntry GetLogEntry(int i)
      {
         return logEntries[i];
      }
   }
}
