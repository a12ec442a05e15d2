namespace CETHelper.ApplicationLogic
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.IO;
   using Mitavan.Invoker;

   /// <summary>
   /// Finds common desktop and start-menu shortcuts that target one of the launcher executables.
   /// Those pointing at this version are renamed or deleted.
   /// </summary>
   internal class ShortcutRenamer
   {
      enum ShortcutAction
      {
         Rename,
         Delete
      }

      public static void DeleteShortcutsAndCleanUpOldInstalls(InstallHelperArgs args)
      {
         renameOrDeleteShortcuts(args, ShortcutAction.Delete);
         cleanUpOldInstallDirs(args);
      }

      // Remove anything but installed instances..
      static void cleanUpOldInstallDirs(InstallHelperArgs args)
      {
         // Pruning only runs when the bin path contains "\<versionId>". The parent is the text
         // before "\<versionId>", e.g. C:\Apps\CET\X\cet.runtime\bin with id X gives C:\Apps\CET.
         string installedRuntimeBinFolder = args.InstalledInstanceData.InstalledRuntimeBinFolder;

         // If it contains version Id, we can assume it is installed in standard way, with path containing version Id..
         if (installedRuntimeBinFolder.Contains(@"\" + args.VersionId))
         {
            // Build name of versioned CET dir (where all instances can be installed)..
            string versionedCETDir = installedRuntimeBinFolder.Substring(0, installedRuntimeBinFolder.IndexOf(@"\" + args.VersionId)).TrimEnd(new char[] { '\\' });

            // If it does actually exist..
            if (Directory.Exists(versionedCETDir))
            {
               foreach (string sub in Directory.GetDirectories(versionedCETDir))
               {
                  try
                  {
                     // Check if it contains an old 32/64 bit split.. if so, and it doesn't contain more than a bit, delete it..
                     if (sub.Contains("32-bit") || sub.Contains("64-bit"))
                     {
                        // Only sibling folders whose path contains "32-bit" or "64-bit" are
                        // considered. Any with 10 or more files in total are left alone. A failure
                        // on one folder is ignored and the loop moves on.
                        var files = Directory.GetFiles(sub, "*", SearchOption.AllDirectories);
                        if (files.Length < 10)
                        {
                           foreach (var file in files)
                           {
                              File.Delete(file);
                           }

                           Directory.Delete(sub, true);
                        }
                     }
                  }
                  catch (Exception)
                  {
                  }
               }
            }
         }
      }

      public static void AddVersionIdToShortcutNames(InstallHelperArgs args)
      {
         renameOrDeleteShortcuts(args, ShortcutAction.Rename);
      }

      static void renameOrDeleteShortcuts(InstallHelperArgs args, ShortcutAction action)
      {
         // Get desktop and start menu paths..
         string desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
         string startMenuDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);

         // Build list of CET shortcuts in known locations..
         List<string> cetShortcutFilePaths = new List<string>();
         // Only names starting with "CET " pick the folders. Inside those folders every item is
         // then checked by its target, whatever its name.
         cetShortcutFilePaths.AddRange(Directory.GetFiles(desktopDir, "CET *.lnk"));
         cetShortcutFilePaths.AddRange(Directory.GetFiles(startMenuDir, "CET *.lnk", SearchOption.AllDirectories));

         // Build list of dirs to search in..
         HashSet<string> searchDirs = new HashSet<string>();
         foreach (string path in cetShortcutFilePaths)
         {
            string dir = Path.GetDirectoryName(path);
            if (!searchDirs.Contains(dir))
            {
               searchDirs.Add(dir);
            }
         }

         // Create shell..
         NetObj shellObj = new NetObj();

         try
         {
            // A zero result is treated as success for every shell call in this class. Any other
            // result silently skips that step.
            int createRes = shellObj.CreateByProgId("Shell.Application");

            if (createRes == 0)
            {
               NetObj shell = shellObj.ReturnObj();

               // Get all shortcuts in desktop and start menu dirs..
               if (shell != null)
               {
                  foreach (string dir in searchDirs)
                  {
                     renameOrDeleteShortcutsInDir(args, shell, dir, action);

                     // If deleting and we're in start menu dir, check if we need to delete the directory if it's now empty..
                     if (action == ShortcutAction.Delete && dir.StartsWith(startMenuDir))
                     {
                        // Check if it's empty..
                        if (Directory.GetFiles(dir, "*.*", SearchOption.AllDirectories).Length == 0)
                        {
                           // In Delete mode, a start-menu folder left with no files is removed.
                           // The desktop folder is never removed. Empty subfolders go with it.
                           Directory.Delete(dir, true);
                        }
                     }
                  }
               }
            }
         }
         finally
         {
            // The shell wrapper is disposed even if a folder scan throws.
            shellObj.Dispose();
         }
      }

      /// <summary>
      /// Paths are collected during the shell walk, and files are changed only after the walk has
      /// ended.
      /// </summary>
      static void renameOrDeleteShortcutsInDir(InstallHelperArgs args, NetObj shellObj, string dir, ShortcutAction action)
      {
         List<string> shortcutsToModifyPaths = new List<string>();
         List<string> invalidShortcuts = new List<string>();

         // Get folder..
         shellObj.InitCall();
         shellObj.AddParamString(dir);
         if (shellObj.Call("NameSpace") == 0)
         {
            NetObj folder = shellObj.ReturnObj();
            if (folder != null)
            {
               if (folder.Call("Items") == 0)
               {
                  NetObj items = folder.ReturnObj();
                  if (items != null)
                  {
                     // Items are read by index from 0 to Count-1. A failed call skips that item.
                     items.Get("Count");
                     int itemCount = items.ReturnInt();

                     for (int i = 0; i < itemCount; i++)
                     {
                        items.InitCall();
                        items.AddParamInt(i);
                        if (items.Call("Item") == 0)
                        {
                           NetObj item = items.ReturnObj();
                           if (item != null)
                           {
                              // Get link..
                              if (item.Get("GetLink") == 0)
                              {
                                 NetObj link = item.ReturnObj();
                                 if (link != null)
                                 {
                                    // Get target..
                                    if (link.Get("Target") == 0)
                                    {
                                       NetObj target = link.ReturnObj();
                                       if (target != null)
                                       {
                                          if (target.Get("Path") == 0)
                                          {
                                             // Only targets named CETLaunch.exe, CETLauncher.exe
                                             // or CETHelper.exe are considered. Other shortcuts
                                             // are never touched.
                                             string path = target.ReturnString();
                                             string fileName = Path.GetFileName(path);

                                             // If it is one of our launchers..
                                             if (fileName == "CETLaunch.exe" || fileName == "CETLauncher.exe" || fileName == "CETHelper.exe")
                                             {
                                                // If it links to this version..
                                                if (path.Contains(args.VersionId))
                                                {
                                                   // Remember path of shortcut, so that we can rename it later..
                                                   if (item.Get("Path") == 0)
                                                   {
                                                      // Plain substring test: any launcher target path
                                                      // containing the version id counts as this version.
                                                      shortcutsToModifyPaths.Add(item.ReturnString());
                                                   }
                                                }
                                                else // It links to another version of CET, check if target exists..
                                                {
                                                   // If target doesn't exist, the CET version might have been
                                                   // uninstalled without using its uninstall program.
                                                   // To keep the desktop and start menu tidy, we'll remove its shortcuts..
                                                   if (!File.Exists(path))
                                                   {
                                                      // Shortcuts to other versions whose target is gone
                                                      // are collected in both modes but only deleted in
                                                      // Delete mode.
                                                      if (item.Get("Path") == 0)
                                                      {
                                                         invalidShortcuts.Add(item.ReturnString());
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
                        }
                     }
                  }
               }
            }
         }

         // Rename shortcuts (or delete them if specified)..
         foreach (string shortcutToModifyPath in shortcutsToModifyPaths)
         {
            // Empty or vanished paths are skipped. Failures on a single file are swallowed.
            if (!string.IsNullOrEmpty(shortcutToModifyPath))
            {
               if (File.Exists(shortcutToModifyPath))
               {
                  try
                  {
                     if (action == ShortcutAction.Delete)
                     {
                        File.Delete(shortcutToModifyPath);
                     }
                     else
                     {
                        // Get raw file name without its last word..
                        string rawFileName = Path.GetFileNameWithoutExtension(shortcutToModifyPath);
                        // Replaces the last space-separated word with the version id, e.g. "CET
                        // Designer 9.lnk" with id X becomes "CET Designer X.lnk". A name without a
                        // space throws here and is skipped by the catch.
                        rawFileName = rawFileName.Substring(0, rawFileName.LastIndexOf(' '));

                        // Build new file name..
                        string newFileName = rawFileName + " " + args.VersionId + Path.GetExtension(shortcutToModifyPath);
                        string renamedShortcutPath = Path.Combine(Path.GetDirectoryName(shortcutToModifyPath), newFileName);

                        // If the new file path is different from the old one, rename..
                        if (renamedShortcutPath != shortcutToModifyPath)
                        {
                           // Runs only when the name changes, so renaming an already renamed
                           // shortcut does nothing.
                           File.Move(shortcutToModifyPath, renamedShortcutPath);
                        }
                     }
                  }
                  catch (Exception)
                  {
                  }
               }
            }
         }

         // Delete invalid shortcuts..
         if (action == ShortcutAction.Delete)
         {
            foreach (string invalidShortcut in invalidShortcuts)
            {
               try
               {
                  File.Delete(invalidShortcut);
               }
               catch (Exception)
               {
               }
            }
         }
      }
   }
}
