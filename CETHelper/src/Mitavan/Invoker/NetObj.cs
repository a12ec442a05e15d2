/*
 * Lets COM clients use .NET reflection and COM late binding. A caller queues arguments with the
 * AddParam methods, runs Call, Get, Set or a Create method, checks LastStatus and LastError, and
 * then reads the result with a Return method. Each operation goes through wrapCall, which resets
 * the last status, turns any exception into error text, wraps a non-null result in a child NetObj
 * and empties the argument queue. Dispose walks the tree of children, releasing COM objects and
 * restoring a culture changed by SetCulture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace Mitavan.Invoker {
    /// <summary>
    /// Each instance wraps one object or Type, or nothing for a root. Every operation overwrites
    /// that instance's status, error, result and argument queue.
    /// </summary>
    [ComVisible(true)]
    [Guid("F10BC48B-97EE-4f94-9E84-BE4A3370D56B")]
    [ClassInterface(ClassInterfaceType.None)]
    // This class must implement IDisposable because all of its children must be disposed.
    public class NetObj : INetObj, IDisposable {
        /// <summary>
        /// Static, so an assembly loaded through any instance is searched by getType on every
        /// instance.
        /// </summary>
        private static List<Assembly> loadedAssemblies = new List<Assembly>();

        private NetObj parent;
        private Type instanceType;
        private object instance;
        /// <summary>
        /// Thread culture in effect before the first SetCulture; null means this object has not
        /// changed it.
        /// </summary>
        private CultureInfo currentCulture = null;

        /// <summary>
        /// Every result produced by an operation on this object, kept so Dispose can dispose them
        /// with it.
        /// </summary>
        private List<NetObj> children = new List<NetObj>();
        private List<object> callParams = new List<object>();
        private int lastStatus = 0;
        private string lastError = null;
        /// <summary>
        /// After an operation this is either null or a child NetObj wrapping the result.
        /// </summary>
        private object lastReturnVal = null;

        /// <summary>
        /// Root with no instance; its Create methods hand back the created object or Type as a
        /// child.
        /// </summary>
        public NetObj() { }

        /// <summary>
        /// GetType on a COM object reports IsCOMObject, which Dispose checks before releasing it.
        /// </summary>
        public NetObj(NetObj host, object obj) {
            parent = host;
            instance = obj;
            if (obj != null) instanceType = obj.GetType();
        }

        public NetObj(object obj) {
            parent = null;
            instance = obj;
            if (obj != null) instanceType = obj.GetType();
        }

        public int SetCulture(string cultureId) {
            return wrapCall(() => {
                // The culture in effect before the first change is kept for Dispose to restore;
                // calling this again keeps it.
                if (currentCulture == null) currentCulture = Thread.CurrentThread.CurrentCulture;
                // An unknown culture name throws here, so wrapCall reports status 1 and the thread
                // culture is left as it was.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureId);
            });
        }

        public int CreateByProgId(string progId) {
            return wrapCall(() => {
                var type = Type.GetTypeFromProgID(progId);
                if (type != null) {
                    // SetCulture runs its own wrapCall, which resets the status fields and clears
                    // queued arguments before the instance is created.
                    if (progId == "Excel.Application") SetCulture("en-US");
                    lastReturnVal = Activator.CreateInstance(type);
                } else {
                    throw new Exception("Type " + progId + " not found.");
                }
            });
        }

        public int CreateInstance(string className) {
            return wrapCall(() => {
                var type = getType(className);
                if (type != null) {
                    // On a root object this runs the constructor of type that matches the queued
                    // arguments, and the new object becomes the result.
                    invoke(null, BindingFlags.CreateInstance, type);
                } else {
                    throw new Exception("Type " + className + " not found.");
                }
            });
        }

        public int LoadAssembly(string assemblyPath) {
            return wrapCall(() => {
                var asm = Assembly.LoadFile(assemblyPath);
                // An Assembly already in the shared list is not added again.
                if (!loadedAssemblies.Contains(asm)) {
                    loadedAssemblies.Add(asm);
                }
            });
        }

        /// <summary>
        /// Type.GetType is tried first; on a miss the fallbacks depend on the name's prefix.
        /// Returns null when nothing matches.
        /// </summary>
        private Type getType(string typeName) {
            var type = Type.GetType(typeName);
            if (type == null) {
                // This test must come before the "System." test, which would also match. For
                // example, "System.Data.DataTable" is looked up in System.Data, while "System.Uri"
                // goes to the System assembly.
                if (typeName.StartsWith("System.Data")) {
                    var asm = Assembly.LoadWithPartialName("System.Data");
                    type = asm.GetType(typeName);
                } else if (typeName.StartsWith("System.")) {
                    var asm = Assembly.LoadWithPartialName("System");
                    type = asm.GetType(typeName);
                } else {
                    // The first loaded assembly that contains the name wins.
                    foreach (var asm in loadedAssemblies) {
                        type = asm.GetType(typeName);
                        if (type != null) {
                            break;
                        }
                    }
                }
            }
            return type;
        }

        public int CreateType(string typeName) {
            return wrapCall(() => {
                var type = getType(typeName);
                if (type != null) {
                    // Its child NetObj reaches static members and constructors through invoke's
                    // Type branch.
                    lastReturnVal = type;
                } else {
                    throw new Exception("Type " + typeName + " not found.");
                }
            });
        }

        /// <summary>
        /// Children are disposed depth-first before this object. The culture is restored on
        /// whichever thread calls Dispose.
        /// </summary>
        public void Dispose() {
            foreach (var child in children) {
                if (child != null) child.Dispose();
            }

            if (instanceType != null && instanceType.IsCOMObject && instance != null) {
                Marshal.ReleaseComObject(instance);
            }

            if (currentCulture != null) {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                currentCulture = null;
            }
        }

        public int Get(string name) {
            return wrapCall(() => {
                // Queued arguments act as index values; the property value becomes the result.
                invoke(name, BindingFlags.GetProperty);
            });
        }

        public int Set(string name) {
            return wrapCall(() => {
                // The queued arguments supply the value to assign, after any index arguments.
                invoke(name, BindingFlags.SetProperty);
            });
        }

        public int Call(string name) {
            return wrapCall(() => {
                // Static with FlattenHierarchy also finds inherited public static methods; the
                // overload is chosen from the queued arguments.
                invoke(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod);
            });
        }

        public void InitCall() {
            // wrapCall already clears the queue after every operation, so this matters only when a
            // call is abandoned.
            callParams.Clear();
        }

        public int LastStatus() {
            return lastStatus;
        }

        public string LastError() {
            return lastError;
        }

        /// <summary>
        /// A result is returned only if it is boxed as exactly the requested type. For example, an
        /// int result of 5 gives 5 from ReturnInt but 0 from ReturnLong, because no numeric
        /// conversion is made.
        /// </summary>
        public bool ReturnBool() { return returnAs<bool>(lastReturnVal); }
        public byte ReturnByte() { return returnAs<byte>(lastReturnVal); }
        public int ReturnInt() { return returnAs<int>(lastReturnVal); }
        public short ReturnShort() { return returnAs<short>(lastReturnVal); }
        public long ReturnLong() { return returnAs<long>(lastReturnVal); }
        public uint ReturnUInt() { return returnAs<uint>(lastReturnVal); }
        public ushort ReturnUShort() { return returnAs<ushort>(lastReturnVal); }
        public ulong ReturnULong() { return returnAs<ulong>(lastReturnVal); }
        public float ReturnFloat() { return returnAs<float>(lastReturnVal); }
        public double ReturnDouble() { return returnAs<double>(lastReturnVal); }
        public decimal ReturnDecimal() { return returnAs<decimal>(lastReturnVal); }
        public char ReturnChar() { return returnAs<char>(lastReturnVal); }
        public string ReturnString() {
            // Gives the wrapped object's text, or the literal "null" after a failed operation or
            // one with no result.
            if (lastReturnVal != null && lastReturnVal is NetObj && (lastReturnVal as NetObj).instance != null) return (lastReturnVal as NetObj).instance.ToString();
            else if (lastReturnVal != null) return lastReturnVal.ToString();
            else return "null";
        }

        public NetObj ReturnObj() {
            // The child is the one already held in children, so it is disposed along with this
            // object.
            if (lastReturnVal is NetObj) return lastReturnVal as NetObj;
            else if (lastReturnVal != null) return new NetObj(this, lastReturnVal);
            else return null;
        }

        public void AddParamBool(bool val) { addParam(val); }
        public void AddParamByte(byte val) { addParam(val); }
        public void AddParamInt(int val) { addParam(val); }
        public void AddParamShort(short val) { addParam(val); }
        public void AddParamLong(long val) { addParam(val); }
        public void AddParamUInt(uint val) { addParam(val); }
        public void AddParamUShort(ushort val) { addParam(val); }
        public void AddParamULong(ulong val) { addParam(val); }
        public void AddParamFloat(float val) { addParam(val); }
        public void AddParamDouble(double val) { addParam(val); }
        public void AddParamDecimal(decimal val) { addParam(val); }
        public void AddParamChar(char val) { addParam(val); }
        public void AddParamString(string val) { addParam(val); }
        /// <summary>
        /// addParam unwraps a NetObj, so the member receives the underlying object.
        /// </summary>
        public void AddParamObj(INetObj val) { addParam(val); }

        private delegate void VoidFunction();

        private void invoke(string name, BindingFlags flags, Type type = null) {
            // A Type has a null target, so only static members and constructors are reachable, and
            // the type argument is not used here.
            if (instance is Type) {
                lastReturnVal = (instance as Type).InvokeMember(name, flags, null, null, callParams.ToArray());
            } else {
                if (type == null) type = instanceType;
                // On a root, instance is null, which is what the CreateInstance binding needs.
                lastReturnVal = type.InvokeMember(name, flags, null, instance, callParams.ToArray());
            }
        }

        private int wrapCall(VoidFunction function) {
            lastReturnVal = null;
            lastError = null;
            lastStatus = 0;
            try {
                try {
                    function();
                    // Wrapping gives the client a NetObj it can keep calling into and lets Dispose
                    // reach the result.
                    if (lastReturnVal != null && !(lastReturnVal is NetObj)) {
                        lastReturnVal = wrapInNetObj(lastReturnVal);
                    }
                } catch (Exception ex) {
                    // Exceptions never reach the COM caller; only status 1 and the message chain
                    // report them.
                    lastError = getErrorRecursive(ex);
                    lastStatus = 1;
                }
            } finally {
                // Clearing in finally keeps a failed call from leaving arguments queued for the
                // next one.
                callParams.Clear();
            }
            return lastStatus;
        }

        private NetObj wrapInNetObj(object o) {
            if (o != null) {
                var ret = new NetObj(this, o);
                children.Add(ret);
                return ret;
            } else {
                return null;
            }
        }

        private string getErrorRecursive(Exception ex) {
            // For an outer message "A" wrapping an inner "B", the result is "A", a newline, then
            // "B"; the innermost null adds nothing.
            return ex.Message + (ex.InnerException != null ? Environment.NewLine + getErrorRecursive(ex.InnerException) : null);
        }

        private T returnAs<T>(object o) {
            if (o is NetObj) {
                return returnAs<T>((o as NetObj).instance);
            } else if (o != null && o is T) {
                return (T)o;
            } else {
                // For value types this gives the default, such as 0, false or '\0'.
                return (T)Activator.CreateInstance(typeof(T));
            }
        }

        private void addParam(object o) {
            // Recursion unwraps nested wrappers down to a plain object.
            if (o is NetObj) addParam((o as NetObj).instance);
            else callParams.Add(o);
        }
    }
}
