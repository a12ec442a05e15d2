namespace CETHelper.ApplicationLogic.Workers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Diagnostics;
	using Microsoft.Win32;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// Initiats startup of CET in the form of CETLauncher.
	/// </summary>
	internal class CETLaunchWorker : Worker
	{
		public CETLaunchWorker(InstallHelperMachine host)
			: base(host)
		{
		}

		/// <summary>
		/// Launches only if the instance's launcher exists. A clean start first clears
		/// &lt;AppDataDir&gt;\Application, and the user can abort the launch at that point.
		/// </summary>
		public override void Execute()
		{
			string cetLaunchArgs = Host.Args.CETLaunchArgs;

			string cetLaunchPath = Host.Args.InstalledInstanceData.NewLaunchCETDesignerPath;
			if (File.Exists(cetLaunchPath))
			{
				// Applies to startup only..
				bool doStart = true;

				// CleanStart..
				if (Host.Args.DoCleanStart)
				{
					// Remove CET Data/Application dir..
					string applicationDir = Path.Combine(Host.Args.AppDataDir, "Application");
					// False means the user chose Abort.
					doStart = deleteFiles(applicationDir);
				}

				if (!doStart)
				{
					WriteToLog("Clean Start aborted.");
				}
				else
				{
					WriteToLog("Starting CETLaunch found at path: " + cetLaunchPath);

					Process.Start(cetLaunchPath, cetLaunchArgs);
				}
			}
			else
			{
				WriteToLog("Could not start CETLaunch, file not found: " + cetLaunchPath);
			}
		}

		// Returns false if operation was aborded.
		bool deleteFiles(string path)
		{
			// Tries a recursive delete first. If that fails, files are deleted one at a time,
			// locking processes are reported, and the user picks Abort, Retry or Ignore. Retry
			// repeats the whole attempt, Ignore carries on with files left behind, and only Abort
			// returns false.
			bool retry = false;
			do
			{
				retry = false;

				// Delete files, otherwise notify user that some files remain because they are locked..
				try
				{
					Directory.Delete(path, true);
					return true;
				}
				catch (Exception ex)
				{
					WriteToLog("Exception: " + ex.Message);
				}

				// First, clean up files so that write access is granted for as many files and folders as possible..
				List<string> files = new List<string>();
				HashSet<string> stillRunningProcessNames = new HashSet<string>();
				DirSearch(path, ref files);

				bool deletedAllFiles = true;
				foreach (string file in files)
				{
					try
					{
						// Attributes are reset first because File.Delete fails on read-only files.
						File.SetAttributes(file, FileAttributes.Normal);
						File.Delete(file);
					}
					catch (Exception ex)
					{
						deletedAllFiles = false;
						WriteToLog("Exception: " + ex.Message);

						// CHECK WHOM'S LOCKING!
						var procs = Mitavan.Utils.RobustFile.WhoIsLocking(file);
						// Each locking process name goes into the set once, so the dialog lists
						// each name only once.
						int i = 0;
						if (procs.Count > 0)
						{
							WriteToLog(Path.GetFileName(file) + " possibly locked by:");
							foreach (var proc in procs)
							{
								i++;
								WriteToLog(" " + i + ": " + proc.ProcessName);
								stillRunningProcessNames.Add(proc.ProcessName);
							}
						}
					}
				}

				// All files deleted..
				if (deletedAllFiles)
				{
					return true;
				}
				else
				{
					string exeMessageBoxMessage;
					if (stillRunningProcessNames.Count > 0)
					{
						exeMessageBoxMessage = "The following processes are preventing some files from being deleted.\nPlease close these processes and try again.\n\n";
						foreach (string procName in stillRunningProcessNames)
						{
							exeMessageBoxMessage += "  " + procName + "\n";
						}
					}
					else
					{
						exeMessageBoxMessage = "Some files could not be deleted.";
					}

					MessageBoxButtons buttons = MessageBoxButtons.AbortRetryIgnore;
					DialogResult result = System.Windows.Forms.MessageBox.Show(exeMessageBoxMessage, "Warning", buttons);

					if (result == DialogResult.Retry)
					{
						retry = true;
					}
					else if (result == DialogResult.Abort)
					{
						return false;
					}
					else // Ignore
					{
						return true;
					}
				}
			} while (retry);

			return true;

		}

		public bool CETServiceIsRunning()
		{
			// True if any process named "cetservice" is running.
			var cetServiceProcesses = Process.GetProcessesByName("cetservice");

			return cetServiceProcesses.Length > 0;
		}

		/// <summary>
		/// Writes a batch file that installs and starts the service from the runtime bin folder,
		/// runs it elevated through the "runas" verb, and blocks until it finishes.
		/// </summary>
		public void InstallAndStartCETService()
		{
			// Create cmd file content..
			StringBuilder cmdFileContentSB = new StringBuilder();
			// The next line uses doubled %% because it runs inside a batch file. %%~nA strips the
			// extension from the image name that tasklist prints.
			cmdFileContentSB.AppendLine("@echo off");

			// Check if using MitavanUpdateService, this code is locked to a specific executable name, so we're using the real ExeName without extensions instead..
			cmdFileContentSB.AppendLine(@"for /f ""tokens=1"" %%A in ('tasklist ^| findstr MitavanUpdateService') do net stop %%~nA");

			cmdFileContentSB.AppendLine("cd /d \"" + Host.Args.InstalledInstanceData.InstalledRuntimeBinFolder + "\"");
			cmdFileContentSB.AppendLine("cetservice -i");
			cmdFileContentSB.AppendLine("cetservice -s");
			cmdFileContentSB.AppendLine("MitavanLicenseServiceInstaller /silent");

			string cmdFilePath = CreateTmpBatFile(cmdFileContentSB, true);

			ProcessStartInfo startInfo = new ProcessStartInfo("cmd", "/c\"" + cmdFilePath + "\"");
			startInfo.Verb = "runas";

			Process installAndStartCETServiceProcess = Process.Start(startInfo);
			installAndStartCETServiceProcess.WaitForExit();
		}

		/// <summary>
		/// GetTempFileName creates an empty file, which is renamed by appending ".bat", e.g.
		/// tmpAB.tmp becomes tmpAB.tmp.bat. If that name is taken, a new temp file is tried, up to
		/// 5 times. After that the last name without ".bat" is used.
		/// </summary>
		public static string CreateTmpBatFile(StringBuilder batFileContent, bool selfDestructAfterExecution)
		{
			// Create a temp file..
			string tmpFile = Path.GetTempFileName();

			// Make sure it has a valid name..
			for (int i = 0; i < 5; i++)
			{
				string newTmpFile = tmpFile + ".bat";
				if (!File.Exists(newTmpFile))
				{
					File.Move(tmpFile, newTmpFile);
					tmpFile = newTmpFile;
					break;
				}
				else
				{
					tmpFile = Path.GetTempFileName();
				}
			}

			// Write contents to file..
			string tmpFileText = batFileContent.ToString() + (selfDestructAfterExecution ? "start /b \"\" cmd /c del \"%~f0\"&exit /b" : "");
			// The appended line makes the batch file delete itself (%~f0) from a detached cmd
			// after it exits.
			RobustWriteAllText(tmpFile, tmpFileText);

			return tmpFile;
		}

		/// <summary>
		/// Writes file with a number of retries if it fails for some reason..
		/// </summary>
		public static void RobustWriteAllText(string filePath, string text, System.Text.Encoding encoding = null)
		{
			// Up to 5 attempts, 100 ms apart, and the last failure is rethrown. A null encoding
			// means Encoding.Default, the system ANSI code page.
			int maxTries = 5;
			int tryCount = 1;
			while (tryCount <= maxTries)
			{
				try
				{
					if (encoding == null) encoding = System.Text.Encoding.Default;
					File.WriteAllText(filePath, text, encoding);
					break;
				}
				catch
				{
					if (tryCount == maxTries)
					{
						throw;
					}
					else
					{
						// Wait for current thread to release file..
						System.Threading.Thread.Sleep(100);
					}
				}

				tryCount++;
			}
		}

		/// <summary>
		/// Collects files depth-first. If a folder can't be read, the error is logged and the rest
		/// of that folder is skipped.
		/// </summary>
		void DirSearch(string path, ref List<string> files)
		{
			try
			{
				if (Directory.Exists(path))
				{
					foreach (string f in Directory.GetFiles(path))
					{
						files.Add(f);
					}

					foreach (string d in Directory.GetDirectories(path))
					{
						DirSearch(d, ref files);
					}
				}
			}
			catch (Exception ex)
			{
				WriteToLog(ex.Message);
			}
		}
	}
}
