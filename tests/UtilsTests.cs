using System.Collections.Generic;
using System.IO;
using Mitavan.Utils;
using Xunit;

namespace Mitavan.Tests
{
    public class RobustFileTreeTests
    {
        [Fact]
        public void TreeCopyAndDeleteLeaveIgnoredFilesAndFolders()
        {
            string src = TestEnv.NewDir("tree");
            TestEnv.Write(src, "keep.txt");
            TestEnv.Write(src, "skip.log");
            TestEnv.Write(src, "sub/inner.txt");
            TestEnv.Write(src, "cache/data.txt");
            var ignore = new List<string> { @"\.log$", "cache$" };

            string target = Path.Combine(TestEnv.NewDir("copy"), "out");
            RobustFile.CopyDirectoryTree(src, target, true, ignore);
            Assert.True(File.Exists(Path.Combine(target, "keep.txt")));
            Assert.True(File.Exists(Path.Combine(target, "sub", "inner.txt")));
            Assert.False(File.Exists(Path.Combine(target, "skip.log")));
            Assert.False(Directory.Exists(Path.Combine(target, "cache")));

            RobustFile.DeleteDirectoryTree(src, null, ignore);
            Assert.True(File.Exists(Path.Combine(src, "skip.log")));
            Assert.True(File.Exists(Path.Combine(src, "cache", "data.txt")));
            Assert.False(File.Exists(Path.Combine(src, "keep.txt")));
            Assert.False(Directory.Exists(Path.Combine(src, "sub")));
        }
    }

    public class DictionaryExTests
    {
        [Fact]
        public void GetValueOrDefaultGivesDefaultForMissingAndNullKeys()
        {
            var dict = new DictionaryEx<string, string>();
            dict.AddIfNew("a", "A");
            Assert.Equal("A", dict.GetValueOrDefault("a"));
            Assert.Null(dict.GetValueOrDefault("missing"));
            Assert.Null(dict.GetValueOrDefault(null));
            Assert.Equal(0, new DictionaryEx<string, int>().GetValueOrDefault("missing"));
        }
    }
}
