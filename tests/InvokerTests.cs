/*
 * Tests the invoker in two parts: registration through the assembly's entry point, and the NetObj
 * wrapper. NetObj creates .NET instances or types by name, queues typed parameters, and calls
 * methods or gets and sets properties. Every operation returns 0 on success and 1 on failure, and
 * keeps that status and the error text for LastStatus and LastError. Results come back through
 * ReturnString and the typed Return methods, or through ReturnObj. ReturnObj wraps the result in a
 * new NetObj so calls can be chained. Parameters are queued before the operation that consumes
 * them, and InitCall discards any still queued.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;
using Mitavan.Invoker;
using Xunit;

namespace Mitavan.Tests
{
    public class InvokerRegisterTests
    {
        /// <summary>
        /// The class id that registration must write both as the CLSID key name and as the default
        /// value of the ProgID's CLSID subkey.
        /// </summary>
        const string NetObjClsid = "{F10BC48B-97EE-4F94-9E84-BE4A3370D56B}";

        /// <summary>
        /// Invokes the invoker assembly's Main in this process with the given arguments, as if it
        /// had been started from the command line.
        /// </summary>
        static void Register(params string[] args)
        {
            typeof(NetObj).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Expects /register to write the ProgID and CLSID entries under Software\Classes of one
        /// hive only, chosen by whether the user is an administrator. It also expects the ProgID to
        /// be absent from the other hive, and a value left in the CLSID key by an earlier
        /// registration to be gone.
        /// </summary>
        [Fact]
        public void RegisterWritesTheClassEntriesAndReplacesEarlierOnes()
        {
            // On Windows Software\Classes always exists; a fresh Mono store lacks it.
            Registry.CurrentUser.CreateSubKey(@"Software\Classes").Close();
            Registry.LocalMachine.CreateSubKey(@"Software\Classes").Close();
            // An administrator registers for all users (HKLM), anyone else for the current user only.
            bool admin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            RegistryKey registered = admin ? Registry.LocalMachine : Registry.CurrentUser;
            (admin ? Registry.CurrentUser : Registry.LocalMachine).DeleteSubKeyTree(@"Software\Classes\Mitavan.Invoker.NetObj", false);
            // A value planted in the CLSID key before registering must be gone afterwards, which
            // shows the key's old contents are replaced rather than added to.
            using (var stale = registered.CreateSubKey(@"Software\Classes\CLSID\" + NetObjClsid))
                stale.SetValue("Stale", "from an earlier registration");

            // CodeBase is a file URI; LocalPath turns it into a plain path for the command line,
            // and the stored CodeBase value is later compared against the URI form again.
            string invoker = new Uri(typeof(NetObj).Assembly.CodeBase).LocalPath;
            Register("/register", invoker);

            foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (var classKey = root.OpenSubKey(@"Software\Classes\Mitavan.Invoker.NetObj"))
                {
                    // For the hive not chosen, the ProgID must be missing, and the loop skips its
                    // CLSID checks.
                    if (root != registered)
                    {
                        Assert.Null(classKey);
                        continue;
                    }
                    Assert.Equal("Mitavan.Invoker.NetObj", classKey.GetValue(null));
                    using (var clsid = classKey.OpenSubKey("CLSID"))
                        Assert.Equal(NetObjClsid, clsid.GetValue(null));
                }
                using (var clsidKey = root.OpenSubKey(@"Software\Classes\CLSID\" + NetObjClsid))
                {
                    Assert.Equal("Mitavan.Invoker.NetObj", clsidKey.GetValue(null));
                    Assert.Null(clsidKey.GetValue("Stale"));
                    using (var server = clsidKey.OpenSubKey("InprocServer32"))
                    {
                        Assert.Equal("mscoree.dll", server.GetValue(null));
                        Assert.Equal("Both", server.GetValue("ThreadingModel"));
                        Assert.Equal("Mitavan.Invoker.NetObj", server.GetValue("Class"));
                        Assert.Equal(typeof(NetObj).Assembly.FullName, server.GetValue("Assembly"));
                        Assert.Equal(new Uri(invoker).AbsoluteUri, server.GetValue("CodeBase"));
                        using (var version = server.OpenSubKey("1.0.0.0"))
                            Assert.Equal("Mitavan.Invoker.NetObj", version.GetValue("Class"));
                    }
                    using (var category = clsidKey.OpenSubKey(@"Implemented Categories\{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}"))
                        Assert.NotNull(category);
                }
            }
            using (var asyncInvoker = registered.OpenSubKey(@"Software\Classes\Mitavan.Invoker.AsyncInvoker"))
                Assert.NotNull(asyncInvoker);
        }
    }

    public class NetObjTests
    {
        /// <summary>
        /// The pattern queued before CreateInstance becomes the Regex constructor argument. Replace
        /// then gets the input and "#", so every digit run is replaced: "order 66 of 100" becomes
        /// "order # of #".
        /// </summary>
        [Fact]
        public void CreateInstanceWithParametersCallAndReadTheResult()
        {
            using (var netObj = new NetObj())
            {
                netObj.AddParamString("[0-9]+");
                Assert.Equal(0, netObj.CreateInstance("System.Text.RegularExpressions.Regex"));
                NetObj regex = netObj.ReturnObj();
                regex.AddParamString("order 66 of 100");
                regex.AddParamString("#");
                Assert.Equal(0, regex.Call("Replace"));
                Assert.Equal("order # of #", regex.ReturnString());
            }
        }

        /// <summary>
        /// CreateType wraps a type rather than an instance, so Call reaches static methods; Max(-5,
        /// 3) returns 3 through ReturnInt.
        /// </summary>
        [Fact]
        public void CreateTypeCallsStaticMembers()
        {
            using (var netObj = new NetObj())
            {
                Assert.Equal(0, netObj.CreateType("System.Math"));
                NetObj math = netObj.ReturnObj();
                math.AddParamInt(-5);
                math.AddParamInt(3);
                Assert.Equal(0, math.Call("Max"));
                Assert.Equal(3, math.ReturnInt());
            }
        }

        /// <summary>
        /// Set uses the queued value for the named property, and Get reads it back as the result.
        /// Append returns the builder itself, so the NetObj from ReturnObj wraps the same
        /// StringBuilder. Appending 'c' through that wrapper therefore shows up in the original's
        /// ToString.
        /// </summary>
        [Fact]
        public void PropertiesAndReturnedObjectsChain()
        {
            using (var netObj = new NetObj())
            {
                netObj.CreateInstance("System.Text.StringBuilder");
                NetObj builder = netObj.ReturnObj();
                builder.AddParamInt(200);
                Assert.Equal(0, builder.Set("Capacity"));
                Assert.Equal(0, builder.Get("Capacity"));
                Assert.Equal(200, builder.ReturnInt());

                builder.AddParamString("ab");
                builder.Call("Append");
                NetObj appended = builder.ReturnObj();
                appended.AddParamChar('c');
                appended.Call("Append");
                // InitCall discards the queued "ignored" string; without it ToString would be
                // called with one argument and would not return 0.
                builder.AddParamString("ignored");
                builder.InitCall();
                Assert.Equal(0, builder.Call("ToString"));
                Assert.Equal("abc", builder.ReturnString());
            }
        }

        [Fact]
        public void TypedParametersAndReturnValues()
        {
            using (var netObj = new NetObj())
            {
                netObj.CreateType("System.Convert");
                NetObj convert = netObj.ReturnObj();
                // Queues one parameter, asserts the call returned 0 and returns the wrapper so
                // each line can read the typed result. Most pairs pass one numeric type and read
                // another, exercising both the AddParam and the Return conversions.
                Func<string, Action, NetObj> call = (method, addParam) => { addParam(); Assert.Equal(0, convert.Call(method)); return convert; };

                Assert.True(call("ToBoolean", () => convert.AddParamString("true")).ReturnBool());
                Assert.Equal((byte)7, call("ToByte", () => convert.AddParamShort(7)).ReturnByte());
                Assert.Equal((short)-7, call("ToInt16", () => convert.AddParamLong(-7)).ReturnShort());
                Assert.Equal(7L, call("ToInt64", () => convert.AddParamUInt(7)).ReturnLong());
                Assert.Equal(7u, call("ToUInt32", () => convert.AddParamUShort(7)).ReturnUInt());
                Assert.Equal((ushort)7, call("ToUInt16", () => convert.AddParamULong(7)).ReturnUShort());
                Assert.Equal(7ul, call("ToUInt64", () => convert.AddParamByte(7)).ReturnULong());
                Assert.Equal(2.5f, call("ToSingle", () => convert.AddParamDouble(2.5)).ReturnFloat());
                Assert.Equal(2.5, call("ToDouble", () => convert.AddParamDecimal(2.5m)).ReturnDouble());
                Assert.Equal(2.5m, call("ToDecimal", () => convert.AddParamFloat(2.5f)).ReturnDecimal());
                Assert.Equal('A', call("ToChar", () => convert.AddParamInt(65)).ReturnChar());
                Assert.True(call("ToBoolean", () => convert.AddParamBool(true)).ReturnBool());

                // A NetObj parameter passes the object it wraps; a wrong type reads as the default.
                netObj.AddParamString("xy");
                // The StringBuilder receives the "xy" queued just before as its constructor
                // argument.
                netObj.CreateInstance("System.Text.StringBuilder");
                Assert.Equal("xy", call("ToString", () => convert.AddParamObj(netObj.ReturnObj())).ReturnString());
                Assert.Equal(0, convert.ReturnInt());
            }
        }

        /// <summary>
        /// SetCulture changes the current thread's culture, so converting 1.5 to a string gives the
        /// German "1,5". After Dispose the thread's culture equals what it was before.
        /// </summary>
        [Fact]
        public void SetCultureHoldsUntilDispose()
        {
            var before = Thread.CurrentThread.CurrentCulture;
            using (var netObj = new NetObj())
            {
                Assert.Equal(0, netObj.SetCulture("de-DE"));
                netObj.CreateType("System.Convert");
                NetObj convert = netObj.ReturnObj();
                convert.AddParamDouble(1.5);
                convert.Call("ToString");
                Assert.Equal("1,5", convert.ReturnString());
            }
            Assert.Equal(before, Thread.CurrentThread.CurrentCulture);
        }

        /// <summary>
        /// Before LoadAssembly the set type cannot be found and CreateInstance returns 1;
        /// afterwards it can be created. The set then treats "Report.PDF" and "report.pdf" as the
        /// same entry.
        /// </summary>
        [Fact]
        public void LoadAssemblyMakesItsTypesCreatable()
        {
            string utils = Path.Combine(TestEnv.BinDir, "Configura.Utils.dll");
            using (var netObj = new NetObj())
            {
                Assert.Equal(1, netObj.CreateInstance("Mitavan.Utils.CaseIgnoringStringSet"));
                Assert.Equal(0, netObj.LoadAssembly(utils));
                Assert.Equal(0, netObj.CreateInstance("Mitavan.Utils.CaseIgnoringStringSet"));
                NetObj set = netObj.ReturnObj();
                set.AddParamString("Report.PDF");
                set.Call("AddIfNew");
                set.AddParamString("report.pdf");
                set.Call("Contains");
                Assert.True(set.ReturnBool());
            }
        }

        /// <summary>
        /// A failed CreateInstance sets status 1 and the error text. The next successful call
        /// resets the status to 0 and the error to null, so LastError always describes the latest
        /// call.
        /// </summary>
        [Fact]
        public void FailuresSetStatusAndError()
        {
            using (var netObj = new NetObj())
            {
                Assert.Equal(1, netObj.CreateInstance("No.Such.Type"));
                Assert.Equal(1, netObj.LastStatus());
                Assert.Equal("Type No.Such.Type not found.", netObj.LastError());
                // The failed call's exception is its return value.
                Assert.StartsWith("System.Exception: Type No.Such.Type not found.", netObj.ReturnString());

                netObj.CreateInstance("System.Text.StringBuilder");
                Assert.Equal(0, netObj.LastStatus());
                Assert.Null(netObj.LastError());
                NetObj builder = netObj.ReturnObj();
                Assert.Equal(1, builder.Call("NoSuchMethod"));
                Assert.Contains("NoSuchMethod", builder.LastError());

                // With a double queued, reading Length returns 1 and leaves a non-empty error.
                builder.AddParamDouble(1.5);
                Assert.Equal(1, builder.Get("Length"));
                Assert.False(string.IsNullOrEmpty(builder.LastError()));
            }
        }
    }
}
