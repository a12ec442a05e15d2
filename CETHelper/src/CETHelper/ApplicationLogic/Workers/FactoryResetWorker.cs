/*
 * Deletes a version's user data. It logs the resolved paths, then clears the preferences folder if
 * DoCleanPreferences is set and the local app data folder if DoCleanLocalAppData is set. App data
 * is cleared file by file, and each failure is logged and skipped. In the preferences step, any
 * failed delete throws out of Execute, so ExecuteAll runs no later worker.
 */
namespace CETHelper.ApplicationLogic.Workers
{
   using System;
   using Microsoft.Win32;
   using System.IO;

   /// <summary>
   /// Removes user files.
   /// </summary>
   internal class FactoryResetWorker : Worker
   {
      public FactoryResetWorker(InstallHelperMachine host)
         : base(host)
      {
      }

      public override void Execute()
      {
         init();

         // Factory reset..
         if (Args.DoCleanPreferences)
         {
            clearPreferencesDir();
         }

         if (Args.DoCleanLocalAppData)
         {
            clearLocalAppDataDir(); 
         }
      }

      void init()
      {
         WriteToLog("*");
         WriteToLog("* Initializing factory reset");
         WriteToLog("*");
         // Reading VersionId here may resolve InstalledInstanceData on first use, so the paths
         // logged are the same ones cleared below.
         WriteToLog("Version id:\t\t " + Args.VersionId);
         WriteToLog("Program files dir:\t " + Args.InstalledInstanceData.InstalledRuntimeBinFolder);
         WriteToLog("AppData dir:\t\t " + Args.AppDataDir);
         WriteToLog("Preferences dir:\t " + Args.PreferencesDir);
         WriteToLog();
      }

      void clearLocalAppDataDir()
      {
         WriteToLog("* Clearing local app data dir..");

         string dir = Args.AppDataDir;

         string catalogDir = Path.Combine(Args.AppDataDir, "cetCatalog");

         if (Directory.Exists(dir))
         {
            // With DontDeleteCatalogDirInAppData set, any file whose full path begins with the
            // cetCatalog path is kept; this is a case-sensitive text match.
            foreach (string file in Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories))
            {
               // If we are just doing a "broken computer fix", don't delete catalog's files..
               if (Args.DontDeleteCatalogDirInAppData && file.StartsWith(catalogDir))
               {
                  continue;
               }

               try
               {
                  File.Delete(file);
                  WriteToLog("Deleted file '" + file + "'");
               }
               catch (Exception ex)
               {
                  WriteToLog("Failed to delete file '" + file + "' (" + ex.Message + ")");
               }
            }

            // Deleting files first lets each locked file fail on its own and be logged. When the
            // catalog is kept, the top folder stays and only its other top-level subfolders are
            // removed, since all loose files were handled above.
            if (Args.DontDeleteCatalogDirInAppData)
            {
               // If we get here we kept what was in catalog dir..
               // Remove all but the catalog dir..
               foreach (string subDir in Directory.GetDirectories(dir))
               {
                  if (!subDir.StartsWith(catalogDir))
                  {
                     try
                     {
                        Directory.Delete(subDir, true);
                        WriteToLog("Deleted dir: " + subDir);
                     }
                     catch (Exception ex)
                     {
                        WriteToLog("Failed to delete dir '" + subDir + "' (" + ex.Message + ")");
                     }
                  }
               }

            }
            else // Delete the whole app data dir..
            {
               try
               {
                  // Removes the folder along with whatever failed to go above; an error here is
                  // logged, not thrown.
                  Directory.Delete(dir, true);
                  WriteToLog("Deleted dir '" + dir + ";");
               }
               catch (Exception ex)
               {
                  WriteToLog("Failed to delete dir '" + dir + "' (" + ex.Message + ")");
               }
            }
         }
         else
         {
            WriteToLog("Local app data dir does not exist, so no need to clear it.");
         }

         WriteToLog();
      }

      void clearPreferencesDir()
      {
         WriteToLog("* Clearing preferences dir..");

         string dir = Args.PreferencesDir;

         if (Directory.Exists(dir))
         {
            foreach (string file in Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories))
            {
               // No try here: a locked or read-only file throws and ends the worker with the
               // folder partly cleared.
               File.Delete(file);
               WriteToLog("Deleted file: " + file);
            }

            Directory.Delete(dir, true);

            WriteToLog("Deleted dir: " + dir);
         }
         else
         {
            WriteToLog("Preferences does not exist, so no need to clear it.");
         }

         WriteToLog();
      }
   }
}
