/*
 * Matches running process names against exact, prefix and substring patterns and builds a forced
 * taskkill command for each match. Callers register patterns through the Add methods, collect
 * names with GetStartedProcessNames, and pass them to GenerateKillCommandsFromRunningProcesses,
 * which replaces KillCommands and reports whether any matched. All comparisons ignore case, and
 * patterns are stored without ".exe" so that they compare against Process.ProcessName.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Mitavan.CETLauncher.ApplicationLogic.Data
{
	public class IncompatibleSoftwareInfo
	{
		List<string> processNamesExact = new List<string>();
		List<string> processNamesStartsWith = new List<string>();
		List<string> processNamesContains = new List<string>();

		public string[] ProcessNamesLower { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string InstalledVersion { get; set; }
		public string CompatibleVersion { get; set; }

		public List<string> KillCommands = new List<string>();


		public IncompatibleSoftwareInfo(string name, string description)
		{
			Name = name;
			Description = description;
		}


		public void AddExactMatch(string processName)
		{
			addIfNotNull(processName, processNamesExact);
		}


		public void AddStartsWith(string processNameStartsWith)
		{
			addIfNotNull(processNameStartsWith, processNamesStartsWith);
		}


		public void AddContains(string processNameContains)
		{
			addIfNotNull(processNameContains, processNamesContains);
		}


		/// <summary>
		/// Each matching pattern adds its own command, so a name that matches several patterns
		/// yields duplicates; "foo" with exact "foo" and prefix "fo" gives two identical commands.
		/// KillCommands is replaced even when nothing matches.
		/// </summary>
		public bool GenerateKillCommandsFromRunningProcesses(List<string> runningProcessNames)
		{
			List<string> generatedKillCommands = new List<string>();

			foreach (string processName in runningProcessNames)
			{
				// Check exact matches
				foreach (string nameToCheck in processNamesExact)
				{
					if (processName.Equals(nameToCheck, StringComparison.InvariantCultureIgnoreCase))
						generatedKillCommands.Add(getKillCommand(processName));
				}

				// Check matches starting with the string
				foreach (string nameToCheck in processNamesStartsWith)
				{
					if (processName.StartsWith(nameToCheck, StringComparison.InvariantCultureIgnoreCase))
						generatedKillCommands.Add(getKillCommand(processName));
				}

				// Check matches containing the string
				foreach (string nameToCheck in processNamesContains)
				{
					// Both sides are lowercased because String.Contains here compares with case.
					string nameToCheckLower = nameToCheck.ToLower();
					string processNameLower = processName.ToLower();

					if (processNameLower.Contains(nameToCheckLower))
						generatedKillCommands.Add(getKillCommand(processName));
				}
			}
			
			KillCommands.Clear();
			KillCommands.AddRange(generatedKillCommands);
			return KillCommands.Count > 0;
		}

		
		/// <summary>
		/// Adds ".exe" back; /f forces termination and /im selects by image name, so every process
		/// with that name is ended.
		/// </summary>
		string getKillCommand(string processNameWithoutExtension)
		{
			return "taskkill /f /im \"" + processNameWithoutExtension + ".exe\"";
		}


		/// <summary>
		/// Null and empty input are ignored; "App.EXE" is stored as "App".
		/// </summary>
		void addIfNotNull(string processName, List<string> list)
		{
			if (String.IsNullOrEmpty(processName))
				return;

			if (processName.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
				processName = processName.Substring(0, processName.LastIndexOf('.'));

			list.Add(processName);
		}


		/// <summary>
		/// Processes with an empty name are skipped.
		/// </summary>
		public static List<string> GetStartedProcessNames()
		{
			List<string> res = new List<string>();
			Process[] processes = Process.GetProcesses();

			foreach (Process p in processes)
			{
				if (!String.IsNullOrEmpty(p.ProcessName))
					res.Add(p.ProcessName);
			}

			return res;
		}
	}
}
