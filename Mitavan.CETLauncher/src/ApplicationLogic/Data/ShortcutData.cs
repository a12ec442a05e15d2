/*
 * A plain container for a shortcut file's path, target, arguments and working directory.
 */
namespace Mitavan.CETLauncher.ApplicationLogic.Data
{
	public class ShortcutData
	{
		public string ShortcutFilePath { get; set; }
		public string TargetFilePath { get; set; }
		public string Arguments { get; set; }
		public string WorkingDirectory { get; set; }

		public ShortcutData() { }
	}
}
