/*
 * Tests the Mitavan.Utils helpers through their public calls: file tree copy and delete with regex
 * ignore lists, file operations that retry, buffered and background file writing, XML
 * serialization with a backup copy, error and status logging, command-line parsing, the collection
 * types, and text, date, hash and reflection helpers. Each test that touches disk works in its own
 * new folder from TestEnv.NewDir, so tests do not depend on one another's files. Several
 * assertions depend on background work, such as RobustFile's writer, and poll with
 * TestEnv.WaitUntil or WaitForFile before they read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mitavan.Utils;
using Mitavan.Utils.Data;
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
            // Patterns are regular expressions: "\.log$" matches the log file by extension, and
            // "cache$" matches the cache folder, so that folder is skipped as a whole along with
            // its file.
            var ignore = new List<string> { @"\.log$", "cache$" };

            string target = Path.Combine(TestEnv.NewDir("copy"), "out");
            // The target folder does not exist yet; the copy creates it and its sub folder.
            RobustFile.CopyDirectoryTree(src, target, true, ignore);
            Assert.True(File.Exists(Path.Combine(target, "keep.txt")));
            Assert.True(File.Exists(Path.Combine(target, "sub", "inner.txt")));
            Assert.False(File.Exists(Path.Combine(target, "skip.log")));
            Assert.False(Directory.Exists(Path.Combine(target, "cache")));

            // Deleting with the same ignore list removes keep.txt and the whole sub folder but
            // leaves skip.log and the cache folder with its file in place.
            RobustFile.DeleteDirectoryTree(src, null, ignore);
            Assert.True(File.Exists(Path.Combine(src, "skip.log")));
            Assert.True(File.Exists(Path.Combine(src, "cache", "data.txt")));
            Assert.False(File.Exists(Path.Combine(src, "keep.txt")));
            Assert.False(Directory.Exists(Path.Combine(src, "sub")));
        }
    }

    public class RobustFileTests
    {
        [Fact]
        public void TempFilesAreNamedForTheOperationAndOldOnesCleanedUp()
        {
            string comment = "test" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Two calls with the same comment must still give different names, and each file is
            // created empty.
            string first = RobustFile.GetCETOpTempFilePath(comment);
            string second = RobustFile.GetCETOpTempFilePath(comment);
            Assert.StartsWith("CETOp_tmp_", Path.GetFileName(first));
            Assert.EndsWith("_" + comment + ".txt", first);
            Assert.NotEqual(first, second);
            Assert.Equal("", File.ReadAllText(second));

            // Dating the first file three days back makes it old enough for CleanUpTempFiles to
            // remove; the second, just written, is kept.
            File.SetLastWriteTime(first, DateTime.Now.AddDays(-3));
            RobustFile.CleanUpTempFiles();
            Assert.False(File.Exists(first));
            Assert.True(File.Exists(second));
            // The kept file sits in the shared temp folder, so the test deletes it itself.
            File.Delete(second);
        }

        [Fact]
        public void BufferedAppendAndWrite()
        {
            string path = Path.Combine(TestEnv.NewDir("buffered"), "sub", "log.txt");
            // The "sub" folder does not exist yet; the append creates it before writing.
            RobustFile.AppendAllText(path, "one\n", Encoding.UTF8);
            RobustFile.AppendAllText(path, "two\n", Encoding.UTF8);
            Assert.Equal("one\ntwo\n", File.ReadAllText(path));
            RobustFile.WriteAllText(path, "replaced", Encoding.UTF8);
            Assert.Equal("replaced", File.ReadAllText(path));

            // An asynchronous append is written by the background writer.
            RobustFile.AppendAllText(path, " later", Encoding.UTF8, true);
            // The fourth argument sends the append to the background writer, so the test polls up
            // to five seconds before reading.
            TestEnv.WaitUntil(() => File.ReadAllText(path) == "replaced later", 5000);
            Assert.Equal("replaced later", File.ReadAllText(path));
            // SafeReadLines with a limit of 1 returns only the first line, here the whole
            // single-line file.
            Assert.Equal(new[] { "replaced later" }, RobustFile.SafeReadLines(path, 1));

            // Text appended to a pending overwrite follows it; the overwrite still replaces the file.
            var pending = new RobustFileEnv(path);
            // Until Flush nothing reaches disk; the overwrite and the append after it are written
            // together, giving "new more".
            pending.OverwriteWith("new", Encoding.UTF8);
            pending.Append(" more", Encoding.UTF8);
            pending.Flush();
            Assert.Equal("new more", File.ReadAllText(path));

            // Appends made while the background writer flushes all reach the file.
            string many = Path.Combine(TestEnv.NewDir("buffered"), "many.txt");
            // 20000 background appends give the writer time to be flushing while more arrive;
            // every line must still land.
            for (int i = 0; i < 20000; i++)
                RobustFile.AppendAllText(many, "x\n", Encoding.UTF8, true);
            // An empty synchronous append is the last call before the read; the test expects all
            // 20000 lines to be on disk afterwards.
            RobustFile.AppendAllText(many, "", Encoding.UTF8);
            Assert.Equal(20000, File.ReadAllLines(many).Length);
        }

        [Fact]
        public void CopyMoveAndDeleteRetryAndThenGiveUp()
        {
            string dir = TestEnv.NewDir("retry");
            string source = TestEnv.Write(dir, "source.txt", "data");
            Assert.True(RobustFile.TryCopyFile(source, Path.Combine(dir, "copy.txt"), true).Ok);
            Assert.True(FileUtils.FilesAreEqual(source, Path.Combine(dir, "copy.txt")));
            Assert.True(RobustFile.TryMoveFile(Path.Combine(dir, "copy.txt"), Path.Combine(dir, "moved.txt")).Ok);
            File.SetAttributes(Path.Combine(dir, "moved.txt"), FileAttributes.ReadOnly);
            // The file is read-only, yet the delete succeeds.
            Assert.True(RobustFile.TryDeleteFile(Path.Combine(dir, "moved.txt")).Ok);
            Assert.False(File.Exists(Path.Combine(dir, "moved.txt")));
            // Deleting a file that is already gone also counts as success.
            Assert.True(RobustFile.TryDeleteFile(Path.Combine(dir, "moved.txt")).Ok);

            var failed = RobustFile.TryMoveFile(Path.Combine(dir, "missing.txt"), Path.Combine(dir, "x.txt"));
            Assert.False(failed.Ok);
            // Moving a missing file fails only after the retries; the error text gives the count
            // of 50 attempts.
            Assert.Contains("after 50 attempts", failed.DumpErrors());
            Assert.False(RobustFile.TryCopyFile(Path.Combine(dir, "missing.txt"), Path.Combine(dir, "x.txt")).Ok);
            Assert.False(RobustFile.TryMoveDirectory(Path.Combine(dir, "missing"), Path.Combine(dir, "y")).Ok);
        }

        [Fact]
        public void FreeFilePathsAndFileComparison()
        {
            string dir = TestEnv.NewDir("free");
            string log = TestEnv.Write(dir, "log.txt", "a");
            // log.txt exists, so the first free name adds "-2" before the extension.
            Assert.Equal(Path.Combine(dir, "log-2.txt"), RobustFile.FindFreeFilePath(log));
            // "{number}" is a placeholder; since x.txt is free, it is replaced by nothing.
            Assert.Equal(Path.Combine(dir, "x.txt"), RobustFile.FindFreeFilePath(Path.Combine(dir, "x{number}.txt")));

            string same = TestEnv.Write(dir, "same.txt", "a");
            string other = TestEnv.Write(dir, "other.txt", "b");
            Assert.True(FileUtils.FilesAreEqual(log, same));
            Assert.False(FileUtils.FilesAreEqual(log, other));
            Assert.False(FileUtils.FilesAreEqual(log, Path.Combine(dir, "missing.txt")));
            // Two missing files are not equal, though both are equally absent.
            Assert.False(FileUtils.FilesAreEqual(Path.Combine(dir, "missing.txt"), Path.Combine(dir, "missing2.txt")));

            // The argument is a file path; only its parent folder is created, and true means the
            // folder exists afterwards.
            Assert.True(FileUtils.EnsureDirectoryExists(Path.Combine(dir, "new", "file.txt")));
            Assert.True(Directory.Exists(Path.Combine(dir, "new")));
            Assert.False(FileUtils.EnsureDirectoryExists(""));
            // A bare file name has no folder part, and this gives true.
            Assert.True(FileUtils.EnsureDirectoryExists("file.txt"));
        }
    }

    /// <summary>
    /// Plain settings type with a parameterless constructor and public properties, used for XML
    /// round trips, sorting and property copying.
    /// </summary>
    public class Settings
    {
        public string Name { get; set; }
        public int Size { get; set; }
    }

    /// <summary>
    /// Has only a constructor that takes a value; the backup test uses it to make a save fail.
    /// </summary>
    public class NoDefaultConstructor
    {
        public NoDefaultConstructor(int value) { }
    }

    public class XmlToolsTests
    {
        [Fact]
        public void SerializeAndDeserializeThroughATempFile()
        {
            string path = Path.Combine(TestEnv.NewDir("xml"), "deep", "settings.xml");
            // The "deep" folder does not exist yet; Serialize creates it.
            XmlTools.Serialize(new Settings { Name = "a", Size = 3 }, path, null, "urn:test", false);
            var loaded = XmlTools.Deserialize<Settings>(path, "urn:test");
            Assert.Equal("a", loaded.Name);
            Assert.Equal(3, loaded.Size);
            // A path that does not exist deserializes to null rather than throwing.
            Assert.Null(XmlTools.Deserialize<Settings>(Path.Combine(path, "missing.xml"), "urn:test"));

            XmlTools.Serialize(new Settings { Name = "plain" }, path, Encoding.UTF8, "", true);
            // With an empty namespace and the last flag set, the written XML has no xmlns
            // attribute, so it reads back with DeserializeNoNamespace.
            Assert.DoesNotContain("xmlns", File.ReadAllText(path));
            Assert.Equal("plain", XmlTools.DeserializeNoNamespace<Settings>(path).Name);

            string text = XmlTools.SerializeToString(new Settings { Name = "s" }, XmlTools.NamespaceCETDeveloper);
            Assert.StartsWith("<Settings", text);
            Assert.Equal("s", XmlTools.DeserializeFromString<Settings>(text, XmlTools.NamespaceCETDeveloper).Name);
            // Broken XML in a string gives null, while the same text in a file throws on the next
            // lines.
            Assert.Null(XmlTools.DeserializeFromString<Settings>("<broken", ""));

            File.WriteAllText(path, "<broken");
            Assert.ThrowsAny<Exception>(() => XmlTools.Deserialize<Settings>(path, ""));
        }

        [Fact]
        public void ABackupIsKeptAndRestoredWhenTheSaveFails()
        {
            string path = Path.Combine(TestEnv.NewDir("backup"), "settings.xml");
            XmlTools.SerializeCETDevFile(new Settings { Name = "first" }, path, true);
            XmlTools.SerializeCETDevFile(new Settings { Name = "second" }, path, true);
            // The second save first keeps the previous file as path + ".backup", so it still holds
            // "first".
            Assert.Equal("first", XmlTools.DeserializeCETDevFile<Settings>(path + ".backup").Name);
            Assert.Equal("second", XmlTools.DeserializeCETDevFile<Settings>(path).Name);

            // Serialize retries five times before giving up; the backup then takes the file's place.
            var error = Assert.ThrowsAny<Exception>(() => XmlTools.SerializeCETDevFile(new NoDefaultConstructor(1), path, true));
            // The failure surfaces as an exception whose message starts with the path being saved.
            Assert.StartsWith("Error saving file '" + path + "':", error.Message);
            // After the failed save the file still holds the last good content, "second".
            Assert.Equal("second", XmlTools.DeserializeCETDevFile<Settings>(path).Name);
        }
    }

    public class ErrorLogAndStatusTests
    {
        [Fact]
        public void ErrorsAreQueuedAndMovedIntoTheTable()
        {
            var logger = new ErrorLogger();
            logger.AddError(new InvalidOperationException("broken"));
            logger.AddError("custom", "details");
            // Once logging is disabled, the third error is dropped, leaving two rows.
            logger.ErrorLoggingEnabled = false;
            logger.AddError(new Exception("ignored"));
            // AddError only queues; rows appear in the table after RefreshDataFromUIThread.
            logger.RefreshDataFromUIThread();
            var rows = logger.DataTableForUIThread.Rows;
            Assert.Equal(2, rows.Count);
            Assert.Equal("broken", rows[0]["Command"]);
            // For an exception, Command holds its message, StdIn holds text naming its type, and
            // CodeLocation names the calling method.
            Assert.Contains("InvalidOperationException", (string)rows[0]["StdIn"]);
            Assert.Contains("ErrorsAreQueuedAndMovedIntoTheTable", (string)rows[0]["CodeLocation"]);
            Assert.Equal("custom", rows[1]["Command"]);
            // The two-string overload puts its arguments straight into Command and StdIn.
            Assert.Equal("details", rows[1]["StdIn"]);
        }

        [Fact]
        public void StatusFollowsProgressCancelAndCompletion()
        {
            string log = Path.Combine(TestEnv.NewDir("status"), "status.log");
            var status = new StatusIndicator("caption", log);
            Assert.Equal(StateEnum.NotStarted, status.State);
            status.SetStarted();
            status.MaxProgress = 4;
            // Progress is capped at the maximum: 9 with a maximum of 4 reads back as 4.
            status.CurrentProgress = 9;
            Assert.Equal(4, status.CurrentProgress);
            status.CurrentProgress = 1;
            // 1 of 4 is 25 percent.
            Assert.Equal(25, status.CurrentProgressPercent);
            status.MaxProgress = 0;
            // Setting the maximum to 0 brings the current progress down to 0 as well.
            Assert.Equal(0, status.CurrentProgress);

            status.SetText("Copying", true, true);
            status.AddWarning("careful");
            status.AddError("failed");
            Assert.True(status.HasErrors && status.HasWarnings);
            // Dump lists only errors under an "Errors" heading followed by a blank line; the
            // warning does not appear.
            Assert.Equal("Errors" + Environment.NewLine + "failed" + Environment.NewLine + Environment.NewLine, status.Dump());

            status.Cancel();
            Assert.True(status.CancelRequested);
            status.SetCompleted();
            // A cancel requested before SetCompleted makes the final state Cancelled instead of
            // Completed.
            Assert.Equal(StateEnum.Cancelled, status.State);
            // The log is appended by RobustFile's background writer.
            Assert.True(TestEnv.WaitForFile(log));
            // The text set with SetText is written to the log between "***" marks.
            Assert.Contains("*** Copying ***", File.ReadAllText(log));

            var done = new StatusIndicator();
            done.SetStarted();
            done.MaxProgress = 3;
            done.SetCompleted();
            Assert.Equal(StateEnum.Completed, done.State);
            // Completing without cancel sets progress to the maximum, 3.
            Assert.Equal(3, done.CurrentProgress);
        }

        [Fact]
        public void RemainingTimeIsTheEstimateLessTheElapsedTime()
        {
            var remaining = new RemainingTimeIndicator();
            remaining.SetStarted("task");
            remaining.SetEstimatedTotal(TimeSpan.FromHours(1));
            // Remaining time is the estimate minus the time since start, so just after start it
            // lies between 59.9 and 60 minutes.
            Assert.InRange(remaining.EstimatedRemainingTime.TotalMinutes, 59.9, 60);
            Assert.InRange(remaining.EstimatedPartDonePercentage, 0, 1);
            // The time in the text is rounded down: 59 point something minutes reads as 59.
            Assert.StartsWith("Estimated completed in 59 minutes", remaining.GetEstimatedCompletedInString());
            remaining.SetEstimatedTotal(TimeSpan.Zero);
            // With a zero estimate the remaining time is zero, not negative.
            Assert.Equal(TimeSpan.Zero, remaining.EstimatedRemainingTime);

            var status = new StatusIndicator();
            status.RegisterWorker("w", remaining);
            // A registered worker becomes the single current task until it is unregistered by the
            // same name.
            Assert.Same(remaining, status.GetCurrentTasks().Single());
            status.UnregisterTask("w");
            Assert.Empty(status.GetCurrentTasks());
        }

        [Fact]
        public void ResultsMergeAndDump()
        {
            var inner = new Result();
            // The adders return the result, so calls can be chained.
            inner.AddError("e").AddWarning("w").AddInfo("i");
            var outer = new Result<int> { ReturnValue = 5 };
            // Merging copies the three items into the outer result, and the error makes it not Ok.
            outer.AddResult(inner);
            Assert.False(outer.Ok);
            Assert.Equal(3, outer.Items.Count);
            // DumpAll gives one line per item in the order added, each labelled with its kind.
            Assert.Equal("Error: e" + Environment.NewLine + "Warning: w" + Environment.NewLine + "Info: i", outer.DumpAll());
            Assert.Equal("[Info] i", outer.Items[2].ToStringFormatted());
            outer.Clear();
            Assert.True(outer.Ok);
            // Clear drops the items and also resets the return value to its default, 0.
            Assert.Equal(0, outer.ReturnValue);
        }
    }

    public class CommandLineReaderTests
    {
        [Fact]
        public void FlagsValuesBracketsAndPlainArguments()
        {
            // Arguments starting with "/" or "-" are named options, and a bracketed argument split
            // over two entries is joined back with a space.
            var reader = new CommandLineReader(new[] { "/VersionId=10.5", "-quiet", "plain", "[my", "file.txt]", "/path=a=b" });
            // Option names match without regard to case or to the "/" or "-" prefix.
            Assert.Equal("10.5", reader.GetArgValue("/versionid"));
            Assert.True(reader.HasArgument("versionId"));
            Assert.True(reader.HasArgument("/QUIET"));
            Assert.False(reader.HasArgument("plain"));
            Assert.Equal(new[] { "plain", "[my file.txt]" }, reader.ArgsWithoutPrefix);
            // The value is everything after the first "=", so "/path=a=b" gives "a=b".
            Assert.Equal("a=b", reader.GetArgValue("path"));
            Assert.Null(reader.GetArgValue("missing"));
            // Set and added options are found by the same prefix-free lookup.
            reader.SetArgValue("-extra", "1");
            reader.AddArgument("/added");
            Assert.Equal("1", reader.GetArgValue("extra"));
            Assert.True(reader.HasArgument("added"));
        }
    }

    public class CollectionTests
    {
        [Fact]
        public void GetValueOrDefaultGivesDefaultForMissingAndNullKeys()
        {
            var dict = new DictionaryEx<string, string>();
            dict.AddIfNew("a", "A");
            Assert.Equal("A", dict.GetValueOrDefault("a"));
            Assert.Null(dict.GetValueOrDefault("missing"));
            // A null key gives the default instead of throwing.
            Assert.Null(dict.GetValueOrDefault(null));
            // For a value type the default is 0.
            Assert.Equal(0, new DictionaryEx<string, int>().GetValueOrDefault("missing"));
        }

        [Fact]
        public void DictionariesAddReplaceMergeAndFlush()
        {
            var dict = new DictionaryEx<string, int>();
            // AddOrReplace returns true when it adds a key or changes its value, and false when
            // the value is unchanged or the key is null.
            Assert.True(dict.AddOrReplace("a", 1));
            Assert.False(dict.AddOrReplace("a", 1));
            Assert.True(dict.AddOrReplace("a", 2));
            Assert.False(dict.AddIfNew("a", 3));
            Assert.False(dict.AddOrReplace(null, 1));
            // A missing key is added with the given value, which is returned.
            Assert.Equal(7, dict.GetValueOrAddDefault("b", 7));
            // The indexer gives the default 0 for a missing key instead of throwing.
            Assert.Equal(0, dict["missing"]);
            var other = new DictionaryEx<string, int>();
            other["a"] = 9;
            other["c"] = 4;
            // Merge with false keeps existing values (a stays 2) and adds new keys; with true,
            // values from the other dictionary win (a becomes 9).
            dict.Merge(other, false);
            Assert.Equal(2, dict["a"]);
            dict.Merge(other, true);
            Assert.Equal(9, dict["a"]);
            // After the merges the keys are a, b and c, so the read-only view counts 3.
            Assert.Equal(3, new ReadOnlyDictionary<string, int>(dict).Count);

            var safe = new ThreadSafeDictionary<string, int>(dict);
            // FlushValuesToArray(2) removes two of the three entries and returns their values,
            // leaving one for DequeueAll.
            Assert.Equal(2, safe.FlushValuesToArray(2).Length);
            Assert.Equal(1, safe.Count);
            Assert.Single(safe.DequeueAll());
            Assert.Equal(0, safe.Count);
        }

        [Fact]
        public void CaseIgnoringKeysSetsAndParentFolders()
        {
            var dict = new CaseIgnoringDictionary<int>();
            dict.AddOrReplace("Key", 1);
            Assert.True(dict.ContainsKey("KEY"));
            Assert.Equal(1, dict.GetValueOrDefault("kEy", 0));
            // Keys match without regard to case, so adding "KEY" after "Key" is refused.
            Assert.False(dict.AddIfNew("KEY", 2));
            dict.RemoveIfExists("key");
            Assert.Equal(0, dict.Count);

            var set = new CaseIgnoringStringSet();
            Assert.True(set.AddIfNew("Tool.EXE"));
            Assert.False(set.AddIfNew("tool.exe"));
            Assert.True(set.Contains("TOOL.exe"));
            // The stored spelling, not the one asked for, is returned.
            Assert.Equal("Tool.EXE", set.GetValueOrNull("tool.exe"));
            Assert.True(set.RemoveIfContains("TOOL.EXE"));
            Assert.False(set.RemoveIfContains(null));

            var paths = new FilePathSet();
            foreach (string path in new[] { @"C:\Data", @"C:\Data\Sub", @"c:\data\sub\deeper", @"C:\DataOther" })
                paths.AddIfNew(path);
            // Paths under another entry are dropped, compared without regard to case; C:\DataOther
            // stays, as it only shares a name prefix with C:\Data.
            paths.TruncateToParentDirs();
            Assert.Equal(new[] { @"C:\Data", @"C:\DataOther" }, paths.OrderBy(p => p).ToArray());
        }

        [Fact]
        public void SetsAndLists()
        {
            var set = new HashSetEx<string>();
            set.Add("a");
            set.AddIfNew("a");
            // AddIfNew ignores a duplicate and a null, so the set holds one item.
            set.AddIfNew(null);
            Assert.Equal(1, set.Count);
            Assert.Equal("a", set.First());
            set.RemoveIfContains("a");
            // First on an empty set gives null rather than throwing.
            Assert.Null(set.First());

            var safeSet = new ThreadSafeHashSetEx<int>();
            safeSet.AddIfNew(1);
            safeSet.AddIfNew(1);
            Assert.Equal(new[] { 1 }, safeSet.CopyToArray());

            var list = new ThreadSafeList<string>(new[] { "a" });
            var changes = new List<ListChangedType>();
            list.ListChanged += (s, e) => changes.Add(e.ListChangedType);
            list.Add("b");
            Assert.True(list.RemoveIfContains("a"));
            Assert.False(list.RemoveIfContains("a"));
            // Adding and a successful remove each raise ListChanged; the failed remove raises
            // nothing.
            Assert.Equal("ItemAdded,ItemDeleted", string.Join(",", changes));
            Assert.Equal("x", list.GetByIndexOrReturnDefault(5, "x"));
            // Index 0 now holds "b", since "a" was removed; taking it leaves the list empty.
            Assert.Equal("b", list.GetAndRemoveByIndexOrReturnDefault(0, null));
            Assert.Empty(list.FlushToArray());
        }

        [Fact]
        public void QueueAndCacheStayWithinTheirSizeLimits()
        {
            var queue = new SizeLimitedQueue<int>(2);
            foreach (int i in new[] { 1, 2, 3 })
                queue.Enqueue(i);
            // With room for two, enqueueing 1, 2, 3 drops the oldest, leaving 2 and 3.
            Assert.Equal(new[] { 2, 3 }, queue.CopyToArray());
            Assert.Equal(2, queue.Dequeue());

            // Two writers on a full queue never trim the same item twice.
            var full = new SizeLimitedQueue<int>(0);
            var writers = Enumerable.Range(0, 2).Select(w => System.Threading.Tasks.Task.Run(() =>
            {
                for (int i = 0; i < 100000; i++)
                    full.Enqueue(i);
            })).ToArray();
            System.Threading.Tasks.Task.WaitAll(writers);
            Assert.Equal(0, full.Count);

            var cache = new SizeLimitedCache<string, int>(2);
            cache.AddOrReplace("a", 1);
            cache.AddOrReplace("a", 2);
            // Each add takes a slot, so with room for two the third add pushes out the first one.
            cache.AddOrReplace("b", 3);
            // The first "a" slot is dropped, but "a" still holds one.
            Assert.Equal(2, cache.GetValueOrDefault("a", -1));
            cache.AddIfNew("c", 4);
            cache.AddIfNew("d", 5);
            // Adding c and d fills both slots, so a and b are gone and d is found.
            Assert.Equal(-1, cache.GetValueOrDefault("a", -1));
            Assert.Equal(-1, cache.GetValueOrDefault("b", -1));
            Assert.Equal(5, cache.GetValueOrDefault("d", -1));
            // A null key gives the default.
            Assert.Equal(-1, cache.GetValueOrDefault(null, -1));
        }

        [Fact]
        public void SerializableDictionaryRoundTripsThroughXml()
        {
            var dict = new SerializableDictionary<string, int>();
            dict.AddOrReplace("a", 1);
            dict.AddOrReplace("b", 2);
            string path = Path.Combine(TestEnv.NewDir("dict"), "dict.xml");
            XmlTools.Serialize(dict, path, null, "", false);
            var loaded = XmlTools.DeserializeNoNamespace<SerializableDictionary<string, int>>(path);
            // Keys come back in the order they were added.
            Assert.Equal(new[] { "a", "b" }, loaded.CopyKeysToArray());
            Assert.Equal(2, loaded.GetValueOrDefault("b", 0));

            var merged = new ThreadSafeDictionary<string, int>();
            merged.AddOrReplace("a", 9);
            // A merge without overwrite keeps a at 9; with overwrite it takes the loaded value 1.
            merged.Merge(loaded, false);
            Assert.Equal(9, merged.GetValueOrDefault("a", 0));
            merged.Merge(loaded, true);
            Assert.Equal(1, merged.GetValueOrDefault("a", 0));
        }
    }

    public class HelperTests
    {
        [Fact]
        public void TextHelpers()
        {
            Assert.Equal("0 B", TextUtils.BytesToString(0));
            // Sizes are given in whole units of 1024: 2048 bytes is 2 KB, and negative sizes keep
            // their sign.
            Assert.Equal("2 KB", TextUtils.BytesToString(2048));
            Assert.Equal("-3 MB", TextUtils.BytesToString(-3 * 1024 * 1024));
            Assert.Equal("2 KB", TextUtils.BytesToKB(2048));
            Assert.Equal("3 MB", TextUtils.BytesToMB(3 * 1024 * 1024));
            // By default items are trimmed and empty ones dropped; with both flags false, " a", "
            // " and "b" are kept as they are.
            Assert.Equal(new List<string> { "a", "b" }, TextUtils.StringToList(" a, ,b"));
            Assert.Equal(new List<string> { " a", " ", "b" }, TextUtils.StringToList(" a, ,b", ",", false, false));
            Assert.Equal("a;b", TextUtils.ListToString(new[] { "a", "b" }, ";"));
            Assert.Equal("b", TextUtils.GetStringPartOrNull("a|b", '|', 1));
            // A string without the separator gives null, even for part 0.
            Assert.Null(TextUtils.GetStringPartOrNull("abc", '|', 0));
            // The hash comes back as a string of 64 characters.
            Assert.Equal(64, TextUtils.GetHashString("x").Length);
            Assert.True(TextUtils.Contains("Hello World", "WORLD", true));
            Assert.False(TextUtils.Contains("Hello World", "WORLD", false));

            // The third argument turns on case-insensitive matching; an empty pattern does not
            // match.
            Assert.True(RegexUtils.RegexIsMatch("abc", "xABCx", true));
            Assert.False(RegexUtils.RegexIsMatch("abc", "xABCx"));
            Assert.False(RegexUtils.RegexIsMatch("", "x"));
            Assert.Equal("x#y#", RegexUtils.RegexReplace("x1y2", "[0-9]", "#", false));
            Assert.Equal("42", RegexUtils.RegexGetString(@"id=(\d+)", "id=42"));
            // Without a capture group the result is an empty string.
            Assert.Equal("", RegexUtils.RegexGetString("id", "id=42"));
            Assert.Equal(42, RegexUtils.RegexGetInt(@"id=(\d+)", "id=42"));
        }

        [Fact]
        public void NumericAwareSortingAndListHelpers()
        {
            var items = new List<string> { "10", "9", "b", "a", "100" };
            items.Sort(SortUtils.SortNumeric);
            // Numbers sort by value (9 before 10 before 100) and come before words, which sort as
            // text.
            Assert.Equal(new[] { "9", "10", "100", "a", "b" }, items);

            var recent = new List<string> { "a", "b", "c" };
            ListUtils.AddToTopOfList(recent, "c");
            ListUtils.TrimList(recent, 2);
            // "c" moves to the top, giving c, a, b; trimming to 2 drops b.
            Assert.Equal(new[] { "c", "a" }, recent);
            Assert.Equal("c, a", ListUtils.ListToCommaSeparatedString(recent));
            // Commas and semicolons both split, spaces inside an item are removed ("b c" becomes
            // "bc"), and empty items and the second "a" are dropped.
            Assert.Equal(new[] { "a", "bc", "d" }, ListUtils.CommaSeparatedStringToSet("a, b c;d,,a").ToArray());
        }

        [Fact]
        public void DatesAndTimes()
        {
            Assert.Equal("seconds ago", DateTimeUtils.GetDateTimeAgo(DateTime.Now.AddSeconds(-10)));
            // Ages are rounded down: 5.5 minutes gives "5 minutes" and 3.5 days gives "3 days".
            Assert.Equal("5 minutes ago", DateTimeUtils.GetDateTimeAgo(DateTime.Now.AddMinutes(-5.5)));
            Assert.Equal("3 days ago", DateTimeUtils.GetDateTimeAgo(DateTime.Now.AddDays(-3.5)));
            Assert.Equal("1 year ago", DateTimeUtils.GetDateTimeAgo(DateTime.Now.AddDays(-400)));
            // 400 days is "1 year ago", and 500 days becomes ">1 year ago".
            Assert.Equal(">1 year ago", DateTimeUtils.GetDateTimeAgo(DateTime.Now.AddDays(-500)));
            Assert.Equal("", DateTimeUtils.GetDateTimeAgo("not a date"));
            // Hours are not wrapped at 24: 26.5 hours shows as 26:30:00.
            Assert.Equal("26:30:00", DateTimeUtils.FormatTimeSpanHHMMSS(TimeSpan.FromHours(26.5)));
            Assert.Equal("1 days, 12 hours", DateTimeUtils.FormatTimeSpanDaysHours(TimeSpan.FromHours(36)));
            // The closest unit rounds down: 90 seconds is "1 minutes".
            Assert.Equal("1 minutes", DateTimeUtils.GetSpanInClosestUnit(TimeSpan.FromSeconds(90)));
            Assert.Equal("3 hours", DateTimeUtils.GetSpanInClosestUnit(TimeSpan.FromHours(3.5)));
            // This day falls on a Monday, so one day earlier is a Sunday.
            var monday = new DateTime(2026, 12, 14);
            Assert.True(DateTimeUtils.IsWithinOfficeHours(monday.AddHours(15.9), true));
            // 15.9 hours is 15:54 and counts as office hours; 16:00 already does not.
            Assert.False(DateTimeUtils.IsWithinOfficeHours(monday.AddHours(16), true));
            Assert.False(DateTimeUtils.IsWithinOfficeHours(monday.AddDays(-1).AddHours(12), false));
        }

        [Fact]
        public void HashesIdsAndEncryptionRoundTrip()
        {
            var guid = Guid.NewGuid();
            string shortGuid = HashUtils.GuidToShortString(guid);
            // The short form of a GUID is 22 characters and converts back to the same GUID.
            Assert.Equal(22, shortGuid.Length);
            Assert.Equal(guid, HashUtils.GuidFromShortString(shortGuid));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", HashUtils.CreateMD5("abc"));
            // With the second argument true, the digest comes back in a 22-character form.
            Assert.Equal(22, HashUtils.CreateMD5("abc", true).Length);
            // Non-ASCII input must give distinct digests.
            Assert.NotEqual(HashUtils.CreateMD5("ä"), HashUtils.CreateMD5("ö"));

            var transform = new DataTransform();
            string id = transform.GenerateId("secret text");
            Assert.NotEqual("secret text", id);
            // GenerateId is reversible: GenerateFromId gives back the original text.
            Assert.Equal("secret text", transform.GenerateFromId(id));
            Assert.Null(transform.GenerateFromId("not base64!"));
            // Input that is not valid Base64, and empty input, give null.
            Assert.Null(transform.GenerateFromId(""));
        }

        [Fact]
        public void PropertyComparisonCopyingAndSizes()
        {
            var items = new List<Settings> { new Settings { Size = 1 }, new Settings { Size = 3 }, new Settings { Size = 2 } };
            var size = TypeDescriptor.GetProperties(typeof(Settings))["Size"];
            // The comparer sorts by the chosen property, here Size in descending order.
            items.Sort(new PropertyComparer<Settings>(size, ListSortDirection.Descending));
            Assert.Equal(new[] { 3, 2, 1 }, items.Select(i => i.Size));

            var copy = new Settings();
            // Every public property is copied from the first object onto the second.
            ReflectionTools.CopyPublicProperties(new Settings { Name = "n", Size = 4 }, copy);
            Assert.Equal("n", copy.Name);
            Assert.Equal(4, copy.Size);

            Assert.True(DebugUtils.GetAllocatedMemory("some text") > 0);
            // A null object counts as 0 bytes.
            Assert.Equal(0, DebugUtils.GetAllocatedMemory(null));
        }
    }
}
