using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Mitavan.Tests
{
    /// <summary>
    /// Temporary folders for one test, under the tests' own home (test.runsettings points HOME and
    /// MONO_REGISTRY_PATH into /tmp/mitavan-tests).
    /// </summary>
    public static class TestEnv
    {
        /// <summary>The tests' output folder, where the referenced programs are copied too.</summary>
        public static readonly string BinDir = Path.GetDirectoryName(new Uri(typeof(TestEnv).Assembly.CodeBase).LocalPath);
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(BinDir, "..", "..", "..", ".."));
        public static readonly string Stubs = Path.Combine(RepoRoot, "stubs");

        static TestEnv()
        {
            // The stand-ins for cmd, msiexec and sc come first on PATH.
            Environment.SetEnvironmentVariable("PATH", Stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        public static string StubCallLog
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "stub-calls.log"); }
        }

        /// <summary>
        /// Registers a stand-in installed instance of a fresh version id through
        /// stubs/register-instance.sh, in an install folder named after the version id as
        /// InstalledInstance.GetCurrentVersionId reads it; returns its runtime bin folder.
        /// </summary>
        public static string RegisterInstance(out string versionId, out string installGuid)
        {
            versionId = "v" + Guid.NewGuid().ToString("N").Substring(0, 8);
            installGuid = "{" + Guid.NewGuid() + "}";
            string location = Path.Combine(NewDir("install"), versionId);
            Run(Path.Combine(Stubs, "register-instance.sh"), versionId, installGuid, location);
            return Path.Combine(location, "cet.runtime", "bin");
        }

        /// <summary>
        /// A private field of a form, such as one of its controls.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static int Run(string fileName, params string[] args)
        {
            var psi = new ProcessStartInfo(fileName, string.Join(" ", args.Select(a => '"' + a + '"')));
            psi.UseShellExecute = false;
            using (var p = Process.Start(psi))
            {
                Assert.True(p.WaitForExit(60000), fileName + " did not finish");
                return p.ExitCode;
            }
        }

        /// <summary>
        /// Polls a condition that another thread or process brings about; false if it does not
        /// hold within the time.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
                Thread.Sleep(50);
            return condition();
        }

        /// <summary>
        /// Waits up to ten seconds for a file that another process writes, then a moment for the
        /// writing to end.
        /// </summary>
        public static bool WaitForFile(string path, int timeoutMs = 10000)
        {
            WaitUntil(() => File.Exists(path), timeoutMs);
            Thread.Sleep(100);
            return File.Exists(path);
        }
        public static string NewDir(string name = "t")
        {
            string dir = Path.Combine(Path.GetTempPath(), "mitavan-tests", "work", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string dir, string relativePath, string text = "x")
        {
            string path = Path.Combine(dir, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Runs a program's Main on the tests' one STA thread (WinForms keeps per-thread state, so
        /// every program runs on the same thread); onForm sees the topmost form it opens on each
        /// idle and may close it.
        /// </summary>
        public static void RunMainWithForms(Assembly assembly, string[] args, Action<Form> onForm, int timeoutMs = 30000)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            formThreadWork.Add(() =>
            {
                EventHandler idle = (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (form != null)
                    {
                        try { onForm(form); }
                        catch (Exception ex) { error = ex; form.Close(); }
                    }
                };
                Application.Idle += idle;
                try
                {
                    var main = assembly.EntryPoint;
                    main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { args });
                }
                catch (Exception ex) { error = ex; }
                finally { Application.Idle -= idle; done.Set(); }
            });
            Assert.True(done.Wait(timeoutMs), "the program did not finish");
            if (error != null)
                throw new Exception("the program failed", error);
        }

        static readonly System.Collections.Concurrent.BlockingCollection<Action> formThreadWork = startFormThread();

        static System.Collections.Concurrent.BlockingCollection<Action> startFormThread()
        {
            var work = new System.Collections.Concurrent.BlockingCollection<Action>();
            var thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return work;
        }
    }
}
