using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Mitavan.Utils 
{
    public class FileUtils 
    {
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        public extern static bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

        /// <summary>
        /// Compares file sizes and then binary comparison. 
        /// Function didn't check symbolic links or everything possible so it's not perfect, but works for my needs.
        /// </summary>
        public static bool FilesAreEqual(string path1, string path2) {
            // A missing file counts as different, because the FileInfo lengths below would throw.
            if (string.IsNullOrEmpty(path1) || string.IsNullOrEmpty(path2) || !File.Exists(path1) || !File.Exists(path2)) {
                return false; 
            }
            return FilesAreEqual(new FileInfo(path1), new FileInfo(path2));

        }

        public static bool FilesAreEqual(FileInfo first, FileInfo second) {
            if (first.Length != second.Length) return false;

            // The same path is reported equal without opening the file, after the size check.
            if (string.Equals(first.FullName, second.FullName, StringComparison.OrdinalIgnoreCase)) return true;

            using (FileStream fs1 = first.OpenRead()) {
                using (FileStream fs2 = second.OpenRead()) {
                    for (int i = 0; i < first.Length; i++) {
                        // Compares one byte at a time over the full length; same-sized files are
                        // read to their first difference.
                        if (fs1.ReadByte() != fs2.ReadByte()) return false;
                    }
                }
            }
            return true;
        }
        public static bool EnsureDirectoryExists(string filePath) {
            if (string.IsNullOrEmpty(filePath)) {
                return false;
            }
            try {
                string targetFolder = Path.GetDirectoryName(filePath);
                // Creates the parent folder of a file path, not the path itself; a bare file name
                // has the current folder, which exists. Any IO error gives false.
                if (!string.IsNullOrEmpty(targetFolder) && !Directory.Exists(targetFolder)) {
                    Directory.CreateDirectory(targetFolder);
                }
                return true;
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
