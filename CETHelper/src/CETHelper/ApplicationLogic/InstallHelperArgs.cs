namespace CETHelper.ApplicationLogic
{
   using System;
   using System.Linq;
   using System.Text;
   using System.Reflection;
   using System.IO;
   using Mitavan.CETLauncher.ApplicationLogic;

   /// <summary>
   /// Specifices one of several different helper operations..
   /// </summary>
   public class InstallHelperArgs
   {
      private string _versionIdOverride;


      public string[] ArgsToProcess { get; set; }

      public string InstallId { get; set; }

      public bool DoKillProcesses { get; set; }

      public bool DoStartWithoutFallbackSettings { get; set; }

      /// <summary>
      /// True when either kind of user data is to be cleared. This also turns on process killing
      /// and adds the factory reset property to the launch arguments.
      /// </summary>
      public bool DoCleanUpUserFiles { get { return DoCleanLocalAppData || DoCleanPreferences; } }
      public bool DoCleanLocalAppData { get; set; }
      public bool DontDeleteCatalogDirInAppData { get; set; }
      public bool DoCleanPreferences { get; set; }

      public bool StayOnInstallHelperVersion { get; set; }

      public bool DoCETLaunch { get; set; }
      public bool DoUninstall { get; set; }

      // CETLaunch specific options..
      public bool DoStartDesigner { get; set; }
      public bool DoCleanStart { get; set; }
      public bool DoDiagnosticStart { get; set; }
      public bool ShowDialog { get; set; }
      public bool ShowInstallManager { get; set; }
      public bool ShowUninstallClearDataDialog { get; set; }

      public string CETLaunchOverrideArgs { get; set; }
      /// <summary>
      /// A non-empty override is returned as is, and the Do* flags are then ignored. Otherwise
      /// DoCleanStart plus DoStartDesigner gives: /exec "$CM_HOME/cet/runtime/boot/boot.cm" /clean
      /// /prop launch cet.designer
      /// </summary>
      public string CETLaunchArgs
      {
         get
         {
            // Check if have an override for arguments specified..
            if (!string.IsNullOrEmpty(this.CETLaunchOverrideArgs))
            {
               return this.CETLaunchOverrideArgs;
            }

            // Otherwise, calculate them based on this instance's settings..
            else
            {
               // Build CETLaunch arguments..
               StringBuilder args = new StringBuilder();

               args.Append("/exec \"$CM_HOME/cet/runtime/boot/boot.cm\"");

               if (DoCleanStart)
               {
                  args.Append(" /clean");
               }

               if (DoStartDesigner)
               {
                  args.Append(" /prop launch cet.designer");
               }

               // Make sure we don't read settings from a previous instance..
               if (DoCleanUpUserFiles || DoStartWithoutFallbackSettings)
               {
                  args.Append(" /prop factoryReset true");
               }

               if (DoDiagnosticStart)
               {
                  args.Append(" /prop diagnosticMode true");
               }

               return args.ToString();
            }
         }
      }

      public string VersionIdOverride
      {
         get
         {
            return _versionIdOverride;
         }
         // Setting the override also replaces the cached instance data. Clearing it drops the
         // cache, so the next read of InstalledInstanceData uses the current-executable lookup.
         set
         {
            _versionIdOverride = value;

            // Get installed instance data..
            if (!string.IsNullOrEmpty(_versionIdOverride))
            {
               _installedInstanceData = InstalledInstance.GetByVersionId(_versionIdOverride);
            }
            else
            {
               _installedInstanceData = null;
            }
         }
      }

      InstalledInstance _installedInstanceData = null;
      public InstalledInstance InstalledInstanceData
      {
         get
         {
            // If not already done, get it based on current executable's location..
            if (_installedInstanceData == null)
            {
               // Looked up lazily and cached. If the lookup fails, the instance is built from the
               // executable's own folder, so this getter does not return null.
               _installedInstanceData = InstalledInstance.GetCurrent();

               // If failed named-based lookup, try an ad-hoc solution: simply use path of executing assembly's location..
               if (_installedInstanceData == null)
               {
                  // Build data on the fly: At this point we simply require the instance to be in a directory where the bin sub dir is "\versionId\cet.runtime\bin", and for it not to be in cet.home..
                  string execDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                  // For an executable in ...\X\cet.runtime\bin this is ...\X\cet.runtime, and the
                  // next step moves up to ...\X, giving version id "X". Without a cet.runtime
                  // level, the parent of the bin folder is used as is.
                  string installedProgramFilesInstanceDir = Path.GetDirectoryName(execDir);
                  if (Path.GetFileName(installedProgramFilesInstanceDir) == "cet.runtime")
                  {
                     installedProgramFilesInstanceDir = Path.GetDirectoryName(installedProgramFilesInstanceDir);
                  }

                  // Guess version from folder..
                  string installedInstanceVersionId = Path.GetFileName(installedProgramFilesInstanceDir);

                  // Create struct..
                  _installedInstanceData = new InstalledInstance(installedInstanceVersionId, "", installedProgramFilesInstanceDir);
               }
            }

            return _installedInstanceData;
         }
      }

      /// <summary>
      /// With an override, the override string is used even when no installed instance matched it,
      /// so AppDataDir and PreferencesDir follow the override.
      /// </summary>
      public string VersionId
      {
         get
         {
            // Check for version override..
            if (!string.IsNullOrEmpty(this.VersionIdOverride))
            {
               return this.VersionIdOverride;
            }
            else
            {
               // Use InstalledInstanceData..
               return InstalledInstanceData.VersionID;
            }
         }
      }

      public string AppDataDir
      {
         get
         {
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // For version "X": <local app data>\CET Data\X.
            return Path.Combine(appDataDir, @"CET Data\" + VersionId);
         }
      }

      public string PreferencesDir
      {
         get
         {
            string personalDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // For version "X": <Documents>\CET Documents\Preferences\X.
            return Path.Combine(personalDir, @"CET Documents\Preferences\" + VersionId);
         }
      }

   }
}
