using System;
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
        /// Runs a program's Main on an STA thread; onForm sees the forms it opens and may close them.
        /// </summary>
        public static void RunMainWithForms(Assembly assembly, string[] args, Action<Form> onForm, int timeoutMs = 30000)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                EventHandler idle = (s, e) =>
                {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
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
                finally { Application.Idle -= idle; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(timeoutMs), "the program did not finish");
            if (error != null)
                throw new Exception("the program failed", error);
        }
    }
}
