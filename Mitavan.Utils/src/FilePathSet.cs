/*
 * Keeps only the topmost folders of a case-insensitive path set by removing every path that sits
 * under another member.
 */
using System;
using System.Collections.Generic;

namespace Mitavan.Utils {
    public class FilePathSet : CaseIgnoringStringSet {

        public void TruncateToParentDirs() {
            var toRemove = new List<string>();
            foreach (var path in this) {
                foreach (var otherPath in this) {
                    if (path != otherPath && path.StartsWith(otherPath + "\\", StringComparison.OrdinalIgnoreCase)) {
                        toRemove.Add(path);
                    }
                }
            }
            // Removal waits until enumeration ends; with C:\a, C:\a\b and C:\ab, only C:\a\b goes.
            foreach (var path in toRemove) this.RemoveIfContains(path);
        }
    }
}
