/*
 * Holds the launcher's per-version startup settings, stores them as namespaced XML either per user
 * under Local AppData or for all users under Common AppData, and turns them into a command-line
 * string. Both constructors seed ExecCodeFile and LaunchExtension with their defaults.
 * SetInstalledInstance must be given a non-null instance before GetPreferencesFolder is called,
 * and before GetWriteFolder or PrepareForLaunch when no write-folder redirect is set, because
 * those read its VersionID. GetCommandLineArgs merges caller arguments with the stored settings,
 * and any /exec or /prop launch switch from the caller takes the place of the stored ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Serialization;
using Mitavan.Utils;

namespace Mitavan.CETLauncher.ApplicationLogic.Data
{
	public class CETStartupArguments
	{
		/// <summary>
		/// Default boot script; CopySettingsFrom treats any other value as a change, and the
		/// $CM_HOME token is passed into the /exec argument without expansion.
		/// </summary>
		public const string DEFAULT_EXEC = "$CM_HOME/cet/runtime/boot/boot.cm";
		public const string DEFAULT_LAUNCH = "cet.designer";

		/// <summary>
		/// One file name is shared by the per-user and all-users locations built in
		/// GetStartupArgumentsFilePath.
		/// </summary>
		private static string startupArgumentsFileName = "startupargs.xml";

		public const int WRITE_FOLDER_PATH_MAX_LENGTH = 130;
		public string CustomArguments;
		/// <summary>
		/// The same namespace is passed to both serialization and deserialization, so it must stay
		/// the same in SaveToDisk and LoadFromDisk.
		/// </summary>
		const string XMLNS = "http://www.mitavan.com/CETLauncher";

		/// <summary>
		/// Not written to the XML file and hidden from the property grid, so it has to be attached
		/// through SetInstalledInstance after construction or loading.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public InstalledInstance InstalledInstanceData { get; private set; }

		/// <summary>
		/// XmlSerializer leaves out an element whose value equals its DefaultValue, so on load that
		/// property keeps the value init set.
		/// </summary>
		[Category("Startup")]
		[Description("Specifies the code to execute on start.\r\n" +
			"Default value: " + DEFAULT_EXEC)]
		[DefaultValue(DEFAULT_EXEC)]
		public string ExecCodeFile { get; set; }

		[Category("Startup")]
		[Description("Specifies which extension to launch on start.\r\n" +
			"Default value: " + DEFAULT_LAUNCH)]
		[DefaultValue(DEFAULT_LAUNCH)]
		public string LaunchExtension { get; set; }

		[Category("Folder paths")]
		[Description("When this folder path is set, installed extensions will be loaded from this folder and no further updates will be downloaded.")]
		public string PreInstalledRootFolder { get; set; }

		[Category("Folder paths")]
		[Description("When this folder path is set, catalougue data will be loaded from this folder and no further catalogue data will be downloaded.")]
		public string PreInstalledCataloguesFolder { get; set; }

		[Category("Folder paths")]
		[Description("The CET Documents-folder is used for storing user settings, and is the default save location for drawings.\r\n" +
			"Leave empty to use the default location: My Documents\\CET Data")]
		public string RedirectCETDocumentsFolder { get; set; }

		[Category("Folder paths")]
		[Description("The CET Data-folder is used for storing downloaded and installed extensions and all kinds of data used by CET. \r\n" +
			"Leave empty to use the default location: %LocalAppData%\\CET Data\\[Version ID].")]
		public string RedirectWriteFolder { get; set; }

		/// <summary>
		/// Hidden from the property grid but still serialized and copied by CopySettingsFrom; it
		/// never reaches the command line.
		/// </summary>
		[Browsable(false)]
		public string CETInstallHelperPath { get; set; }


		/// <summary>
		/// The parameterless constructor lets XML deserialization create the object, and its
		/// defaults fill in any elements the file leaves out.
		/// </summary>
		public CETStartupArguments()
		{
			init();
		}


		public CETStartupArguments(InstalledInstance instance)
		{
			init();
			SetInstalledInstance(instance);
		}

		
		/// <summary>
		/// With changedOnly false, all seven settings are copied and the result is true. With
		/// changedOnly true, only values that differ from the defaults are copied: exec or launch
		/// different from the constants, or a non-empty folder or helper path. For example, args
		/// whose only change is RedirectWriteFolder = "D:\W" copies just that value and returns
		/// true. Null args copies nothing and returns false. CustomArguments and the installed
		/// instance are never copied.
		/// </summary>
		public bool CopySettingsFrom(CETStartupArguments args, bool changedOnly)
		{
			if (args == null)
				return false;

			bool changed = false;

			if (!changedOnly || args.ExecCodeFile != DEFAULT_EXEC) { ExecCodeFile = args.ExecCodeFile; changed = true; }
			if (!changedOnly || args.LaunchExtension != DEFAULT_LAUNCH) { LaunchExtension = args.LaunchExtension; changed = true; }
			if (!changedOnly || !String.IsNullOrEmpty(args.PreInstalledRootFolder)) { PreInstalledRootFolder = args.PreInstalledRootFolder; changed = true; }
			if (!changedOnly || !String.IsNullOrEmpty(args.PreInstalledCataloguesFolder)) { PreInstalledCataloguesFolder = args.PreInstalledCataloguesFolder; changed = true; }
			if (!changedOnly || !String.IsNullOrEmpty(args.RedirectCETDocumentsFolder)) { RedirectCETDocumentsFolder = args.RedirectCETDocumentsFolder; changed = true; }
			if (!changedOnly || !String.IsNullOrEmpty(args.RedirectWriteFolder)) { RedirectWriteFolder = args.RedirectWriteFolder; changed = true; }
			if (!changedOnly || !String.IsNullOrEmpty(args.CETInstallHelperPath)) { CETInstallHelperPath = args.CETInstallHelperPath; changed = true; }

			return changed;
		}

		
		/// <summary>
		/// Copies into a throwaway default instance, so this object is left unchanged;
		/// CustomArguments is not part of the comparison.
		/// </summary>
		public bool CheckIfAnyChangeFromDefaultValues()
		{
			// Create a new object with default values
			CETStartupArguments defaultValues = new CETStartupArguments();

			// Return true if any property has been changed from default values
			return defaultValues.CopySettingsFrom(this, true);
		}


		void init()
		{
			ExecCodeFile = DEFAULT_EXEC;
			LaunchExtension = DEFAULT_LAUNCH;
		}

		
		/// <summary>
		/// Calling with no argument clears the attached instance.
		/// </summary>
		public void SetInstalledInstance(InstalledInstance instance = null)
		{
			InstalledInstanceData = instance;
		}

		
		/// <summary>
		/// For example, versionId "X" gives CommonApplicationData\Mitavan\Common CET
		/// Data\X\startupargs.xml for all users, or LocalApplicationData\CET Data\X\startupargs.xml
		/// per user; a null or empty versionId becomes the folder "-".
		/// </summary>
		public static string GetStartupArgumentsFilePath(string versionId, bool allUsers)
		{
			if (allUsers)
				return Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
					"Mitavan", 
					"Common CET Data", 
					String.IsNullOrEmpty(versionId) ? "-" : versionId,
					startupArgumentsFileName);
			else
				return Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
					"CET Data",
					String.IsNullOrEmpty(versionId) ? "-" : versionId,
					startupArgumentsFileName);
		}

		
		/// <summary>
		/// A redirect wins and has its environment variables expanded, so "%TEMP%\W" becomes a
		/// concrete path; otherwise the result is LocalApplicationData\CET Data\VersionID, which is
		/// the same folder as the per-user startup arguments file.
		/// </summary>
		public string GetWriteFolder()
		{
			if (!String.IsNullOrEmpty(RedirectWriteFolder))
			{
				return Environment.ExpandEnvironmentVariables(RedirectWriteFolder);
			}
			else 
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CET Data", InstalledInstanceData.VersionID);
		}


		/// <summary>
		/// When there is no redirect, the default is the "CET Documents" folder under the Personal
		/// (My Documents) folder.
		/// </summary>
		public string GetCETDocumentsFolder()
		{
			if (!String.IsNullOrEmpty(RedirectCETDocumentsFolder))
			{
				return Environment.ExpandEnvironmentVariables(RedirectCETDocumentsFolder);
			}
			else
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CET Documents");
		}


		/// <summary>
		/// Builds Preferences\VersionID under whichever documents folder applies, so a redirect
		/// moves the preferences too.
		/// </summary>
		public string GetPreferencesFolder()
		{
			return Path.Combine(GetCETDocumentsFolder(), "Preferences", InstalledInstanceData.VersionID);
		}
		
		
		/// <summary>
		/// Does nothing unless the documents folder is redirected.
		/// </summary>
		public void PrepareForLaunch()
		{
			if (!String.IsNullOrEmpty(RedirectCETDocumentsFolder))
			{
				// Create the redirect folder if it doesn't already exist
				string folderPath = Environment.ExpandEnvironmentVariables(RedirectCETDocumentsFolder ?? "");

				// Failures while creating the folder are swallowed, so the pointer file below is
				// still written.
				try
				{
					if (!Directory.Exists(folderPath))
						Directory.CreateDirectory(folderPath);
				}
				catch (Exception) { }

				// Create a reference file in the write folder that points to the redirect folder.
				string writeFolder = GetWriteFolder();
				// Uses backslashes with exactly one trailing backslash, e.g. "D:/Docs//" becomes
				// "D:\Docs\".
				string redirectFolderPath = folderPath.Replace('/', '\\').TrimEnd('\\') + "\\";
				string referenceFilePath = Path.Combine(writeFolder, "_redirectCETDocuments.txt");

				// Unlike the folder creation above, a failure here is not caught in this method.
				RobustFile.WriteAllText(referenceFilePath, redirectFolderPath, Encoding.Default, false);
			}
		}


		/// <summary>
		/// Errors are logged rather than thrown, so the caller cannot tell whether the save
		/// succeeded.
		/// </summary>
		public void SaveToDisk(string versionId, bool allUsers)
		{
			string filePath = GetStartupArgumentsFilePath(versionId, allUsers);

			try
			{
				// Serialize the object
				XmlTools.Serialize(this, filePath, Encoding.UTF8, XMLNS, false);

				// If the startup arguments file is for all users
				// add grant access rule for all users on the file.
				if (allUsers)
				{
					// WorldSid is the Everyone group; it is granted read and execute so that other
					// users can read the shared all-users file.
					FileSystemAccessRule addRule = new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.ReadAndExecute, AccessControlType.Allow);
					FileSecurity fileSecurity = System.IO.File.GetAccessControl(filePath);

					fileSecurity.SetAccessRule(addRule);
					System.IO.File.SetAccessControl(filePath, fileSecurity);
				}
			}
			catch (Exception ex)
			{ ErrorLogger.Instance.AddError(ex); }
		}
        
		/// <summary>
		/// Returns null when the file is missing or cannot be read, with read errors logged, so
		/// callers must supply their own default. The instance must be non-null because its
		/// VersionID builds the path.
		/// </summary>
		public static CETStartupArguments LoadFromDisk(InstalledInstance instance, bool allUsers)
		{
			string filePath = GetStartupArgumentsFilePath(instance.VersionID, allUsers);
			CETStartupArguments res = null;

			try
			{
				if (File.Exists(filePath))
				{
					// Deserialize object from file
					res = XmlTools.Deserialize<CETStartupArguments>(filePath, XMLNS);
					// The instance is not stored in the XML, so it is attached again after
					// loading.
					res.SetInstalledInstance(instance);
				}
			}
			catch (Exception ex)
			{ ErrorLogger.Instance.AddError(ex); }

			return res;
		}


		/// <summary>
		/// Expands variables, strips surrounding quotes and trailing slashes, then uses forward
		/// slashes with one trailing slash, e.g. C:\Data\ becomes "C:/Data/" and \\server\share
		/// becomes "//server/share/".
		/// </summary>
		string formatPathForCm(string val, bool addDoubleQuotes = true)
		{
			// A null value becomes "/" and, with the default flag, "\"/\""; callers here only pass
			// non-empty values.
			val = Environment.ExpandEnvironmentVariables(val ?? "").Trim('"').TrimEnd('\\', '/');
			val = val.Replace('\\', '/');
			val += "/";

			if (addDoubleQuotes)
				val = "\"" + val + "\"";

			return val;
		}


		/// <summary>
		/// Order: caller arguments, then /exec, /prop launch, /cm_write, redirectCETDocuments,
		/// preInstalledRoot, preInstalledCataloguesDir. For example, with default settings, no
		/// launchArgs and RedirectWriteFolder "C:\W" the result is: /exec
		/// $CM_HOME/cet/runtime/boot/boot.cm /prop launch cet.designer /cm_write "C:/W/". Caller
		/// switches are detected by plain substring search.
		/// </summary>
		public string GetCommandLineArgs(IEnumerable<string> launchArgs = null)
		{
			StringBuilder resStringBuilder = new StringBuilder();
			List<string> resArgsList = new List<string>();
			string joinedLaunchArgsString = "";


			// launchArgs
			if (launchArgs != null)
			{
				// The null fallback keeps the Contains checks below from throwing.
				joinedLaunchArgsString = TextUtils.ListToString(launchArgs, " ") ?? "";
				resArgsList.Add(joinedLaunchArgsString);
			}

			// Settings from startup arguments
			if (!String.IsNullOrEmpty(ExecCodeFile) && !joinedLaunchArgsString.Contains("/exec")) 
				resArgsList.Add("/exec " + ExecCodeFile);

			// A caller /exec suppresses the stored launch extension as well as the stored exec
			// file.
			if (!String.IsNullOrEmpty(LaunchExtension) && !joinedLaunchArgsString.Contains("/exec") && !joinedLaunchArgsString.Contains("/prop launch")) 
				resArgsList.Add("/prop launch " + LaunchExtension);

			if (!String.IsNullOrEmpty(RedirectWriteFolder)) 
				resArgsList.Add("/cm_write " + formatPathForCm(RedirectWriteFolder));

			if (!String.IsNullOrEmpty(RedirectCETDocumentsFolder))
				resArgsList.Add("/prop redirectCETDocuments " + formatPathForCm(RedirectCETDocumentsFolder));

			if (!String.IsNullOrEmpty(PreInstalledRootFolder)) 
				resArgsList.Add("/prop preInstalledRoot " + formatPathForCm(PreInstalledRootFolder));

			if (!String.IsNullOrEmpty(PreInstalledCataloguesFolder)) 
				resArgsList.Add("/prop preInstalledCataloguesDir " + formatPathForCm(PreInstalledCataloguesFolder));

			foreach (string arg in resArgsList)
			{
				// The separator depends on the builder's length rather than the item's position,
				// so an empty leading entry adds no stray space.
				if (resStringBuilder.Length > 0) 
					resStringBuilder.Append(" ");

				resStringBuilder.Append(arg);
			}

			return resStringBuilder.ToString();
		}
	}
}
