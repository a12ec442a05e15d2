using System;
using Mitavan.Utils;

namespace Mitavan.CETLauncher.ApplicationLogic.Data
{
	/// <summary>
	/// Represents a certain set of commands that the elevator tool can run.
	/// As serialized, this object is a single tab-separated line of the form:
	/// 
	///		Extension, Command, Arg1, Arg2, Arg3, Arg4
	/// </summary>
	class ElevatorCommand
	{
		public string Extension { get; set; }
		public string Command { get; set; }
		public string Arg1 { get; set; }
		public string Arg2 { get; set; }
		public string Arg3 { get; set; }
		public string Arg4 { get; set; }


		/// <summary>
		/// Empty or null fields still produce their tab, so the line always has six fields.
		/// </summary>
		public string ToLine()
		{
			return Extension + "\t" + Command + "\t" + Arg1 + "\t" + Arg2 + "\t" + Arg3 + "\t" + Arg4;
		}


		/// <summary>
		/// Missing trailing fields stay null. Fields past the sixth are ignored. A null line
		/// throws.
		/// </summary>
		public static ElevatorCommand FromLine(string line)
		{
			string[] parts = line.Split('\t');
			ElevatorCommand elevatorCommand = new ElevatorCommand();

			if (parts.Length >= 1)
				elevatorCommand.Extension = parts[0];

			if (parts.Length >= 2)
				elevatorCommand.Command = parts[1];

			if (parts.Length >= 3)
				elevatorCommand.Arg1 = parts[2];

			if (parts.Length >= 4)
				elevatorCommand.Arg2 = parts[3];

			if (parts.Length >= 5)
				elevatorCommand.Arg3 = parts[4];

			if (parts.Length >= 6)
				elevatorCommand.Arg4 = parts[5];

			return elevatorCommand;
		}
	}
}
