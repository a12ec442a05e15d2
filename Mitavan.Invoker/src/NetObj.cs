/*
 * Wraps a .NET or COM object, or a Type for static access, behind a late-bound COM interface. Each
 * operation runs through wrapCall, which resets status, runs the reflection step, and records
 * status 0 or 1 with error text. It also wraps any non-NetObj result in a child NetObj, which
 * callers read with ReturnObj or a typed Return method. Parameters build up in callParams through
 * AddParam calls and are used by the next wrapped operation, which clears them. Dispose walks the
 * child tree, releases COM objects and restores a culture saved by SetCulture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace Mitavan.Invoker
{
	[ComVisible(true)]
	[Guid("F10BC48B-97EE-4f94-9E84-BE4A3370D56B")]
	[ClassInterface(ClassInterfaceType.None)]
	public class NetObj : INetObj, IDisposable
	{
		/// <summary>
		/// Null means Dispose leaves the thread culture alone.
		/// </summary>
		CultureInfo currentCulture;
		
		private delegate void VoidFunction();
		
		/// <summary>
		/// Result wrappers created by wrapInNetObj; Dispose disposes each one, and with it any COM
		/// object they hold.
		/// </summary>
		List<NetObj> children = new List<NetObj>();
		NetObj parent;
		
		/// <summary>
		/// Arguments for the next invocation, in the order they were added; they are cleared after
		/// one wrapped call whether it succeeds or fails.
		/// </summary>
		List<object> callParams = new List<object>();
		
		Type instanceType;
		/// <summary>
		/// When this holds a Type, invoke treats the NetObj as a handle for static members of that
		/// Type.
		/// </summary>
		object instance;
		
		int lastStatus = 0;
		string lastError;
		object lastReturnVal;
		
		/// <summary>
		/// Static, so an assembly loaded through any NetObj is searched by getType in every
		/// instance; the Contains check keeps each assembly once in the list.
		/// </summary>
		static List<Assembly> loadedAssemblies = new List<Assembly>();
		
		public NetObj()
		{
		}
		
		public NetObj(NetObj host, object obj)
		{
			parent = host;
			instance = obj;
			if(obj != null)
			{
				instanceType = obj.GetType();
			}
		}
		
		public NetObj(object obj)
		{
			parent = null;
			instance = obj;
			if(obj != null)
			{
				instanceType = obj.GetType();
			}
		}
		
		public int SetCulture(string cultureId)
		{
			return wrapCall(() => {
			                	// Only the first call saves the culture, so Dispose restores the
			                	// original one.
			                	if(currentCulture == null) currentCulture = Thread.CurrentThread.CurrentCulture;
			                	// An unknown culture name makes the CultureInfo constructor throw,
			                	// which wrapCall turns into status 1.
			                	Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureId);
			                });
		}
		
		public int CreateByProgId(string progId)
		{
			return wrapCall(() =>
			                {
			                	var type = System.Type.GetTypeFromProgID(progId);
			                	if(type != null)
			                	{
			                		// COOOORNER CASE!
			                		if(progId == "Excel.Application")
			                		{
			                			// try to set the culture to English US because otherwise Excel.Application may cause problems
			                			// with certain function names, cells' formulae and other cultures' known problems
			                			SetCulture("en-US");
			                		}
			                		
			                		// The new COM object is later wrapped by wrapCall in a child
			                		// NetObj. The nested SetCulture above runs its own wrapCall,
			                		// which resets status, error and parameters before this step.
			                		lastReturnVal = Activator.CreateInstance(type);
			                	}
			                	else
			                	{
			                		throw new Exception("Type " + progId + " not found.");
			                	}
			                });
		}
		
		public int CreateInstance(string className)
		{
			return wrapCall(() =>
			                {
			                	var type = getType(className);
			                	if(type != null)
			                	{
			                		// The pending parameters become constructor arguments.
			                		// Example: AddParamString("[a-z]") followed by CreateInstance
			                		// of Regex builds a Regex with that pattern. If this NetObj's
			                		// instance is itself a Type, invoke targets that Type instead
			                		// of the one found here.
			                		invoke(null, BindingFlags.CreateInstance, type);
			                	}
			                	else
			                	{
			                		throw new Exception("Type " + className + " not found.");
			                	}
			                });
		}
		
		public int LoadAssembly(string assemblyPath)
		{
			return wrapCall(() => {
			                	var asm = System.Reflection.Assembly.LoadFile(assemblyPath);
			                	// Assembly identity decides duplicates, so loading the same file
			                	// again adds nothing.
			                	if(!loadedAssemblies.Contains(asm))
			                	{
			                		loadedAssemblies.Add(asm);
			                	}
			                });
		}
		
		/// <summary>
		/// Lookup order: mscorlib and this assembly first, then a hardcoded framework assembly
		/// chosen by prefix, then the extra assemblies in the order they were loaded, where the
		/// first match wins. Example: "System.Text.RegularExpressions.Regex" is not found by
		/// Type.GetType and is resolved from the System assembly.
		/// </summary>
		Type getType(string typeName)
		{
			// first, try with our own assembly (we have no access to others' information generally,
			// so either they don't matter (system assemblies) or we have to be informed manually
			// with INetObj::LoadAssembly(path)
			var type = Type.GetType(typeName);
			
			// maybe additional assemblies? hardcoded!
			if(type == null)
			{
				// "System.Data" has to be tested before the broader "System." prefix, or
				// System.Data types would be searched in the wrong assembly.
				if(typeName.StartsWith("System.Data"))
				{
					type = Assembly.LoadWithPartialName("System.Data").GetType(typeName);
				}
				else if(typeName.StartsWith("System."))
				{
					type = Assembly.LoadWithPartialName("System").GetType(typeName);
				}
				else
				{
					// other use case: additionally loaded assemblies/dlls!
					foreach(var assembly in loadedAssemblies)
					{
						type = assembly.GetType(typeName);
						if(type != null)
						{
							break;
						}
					}
				}
			}
			
			return type;
		}
		
		public int CreateType(string typeName)
		{
			return wrapCall(() =>
			                {
			                	var type = getType(typeName);
			                	if(type != null)
			                	{
			                		// The Type becomes the result, so its wrapper reaches static
			                		// members. Example: CreateType("System.IO.File"), then
			                		// ReturnObj and Call("WriteAllText") invoke File.WriteAllText.
			                		lastReturnVal = type;
			                	}
			                	else
			                	{
			                		throw new Exception("Type " + typeName + " not found.");
			                	}
			                });
		}
		
		/// <summary>
		/// Children are disposed first, then this object's COM reference is released, and then the
		/// saved culture is put back on the thread that calls Dispose.
		/// </summary>
		public void Dispose()
		{
			foreach(var child in children)
			{
				if(child != null) child.Dispose();
			}
			
			// IsCOMObject holds only for runtime-callable wrappers, so plain .NET instances are
			// not passed to ReleaseComObject.
			if(instanceType != null && instanceType.IsCOMObject && instance != null)
			{
				Marshal.ReleaseComObject(instance);
			}
			
			if(currentCulture != null)
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
				currentCulture = null;
			}
		}
		
		#region member operations
		
		public int Get(string name)
		{
			return wrapCall(() => invoke(name, BindingFlags.GetProperty));
		}
		
		public int Set(string name)
		{
			return wrapCall(() => invoke(name, BindingFlags.SetProperty));
		}
		
		public int Call(string name)
		{
			return wrapCall(() =>
			                {
			                	invoke(name,
			                	       // load all of these flags to find anything/everything
			                	       BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
			                	       BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod);
			                });
		}
		
		/// <summary>
		/// With a Type instance, the member is invoked with a null target, so only static members
		/// or constructors resolve. Otherwise it is invoked on instance through its type, or
		/// through the explicit type given for constructors. On an empty NetObj with no type given,
		/// type is null and the call ends with status 1.
		/// </summary>
		void invoke(string name, BindingFlags flags, Type type = null)
		{
			if(instance is Type)
			{
				lastReturnVal = (instance as Type).InvokeMember(name, flags, null, null, callParams.ToArray());
			}
			else
			{
				if(type == null) type = instanceType;
				lastReturnVal = type.InvokeMember(name, flags, null, instance, callParams.ToArray());
			}
		}
		
		/// <summary>
		/// Discards parameters that were added without a following call.
		/// </summary>
		public void InitCall()
		{
			callParams.Clear();
		}
		
		#endregion
		
		#region status and return values
		
		public int LastStatus()
		{
			return lastStatus;
		}
		
		public string LastError()
		{
			return lastError;
		}
		
		public bool ReturnBool()
		{
			return returnAs<bool>(lastReturnVal);
		}
		
		public Byte ReturnByte()
		{
			return returnAs<Byte>(lastReturnVal);
		}
		
		public int ReturnInt()
		{
			return returnAs<int>(lastReturnVal);
		}
		
		public Int16 ReturnShort()
		{
			return returnAs<Int16>(lastReturnVal);
		}
		
		public Int64 ReturnLong()
		{
			return returnAs<Int64>(lastReturnVal);
		}
		
		public UInt32 ReturnUInt()
		{
			return returnAs<UInt32>(lastReturnVal);
		}
		
		public UInt16 ReturnUShort()
		{
			return returnAs<UInt16>(lastReturnVal);
		}
		
		public UInt64 ReturnULong()
		{
			return returnAs<UInt64>(lastReturnVal);
		}
		
		public float ReturnFloat()
		{
			return returnAs<float>(lastReturnVal);
		}
		
		public double ReturnDouble()
		{
			return returnAs<double>(lastReturnVal);
		}
		
		public decimal ReturnDecimal()
		{
			return returnAs<decimal>(lastReturnVal);
		}
		
		public char ReturnChar()
		{
			return returnAs<char>(lastReturnVal);
		}
		
		/// <summary>
		/// Results are normally NetObj wrappers, so the first branch applies. A null result yields
		/// the text "null", and after a failure the stored exception's ToString is returned.
		/// </summary>
		public string ReturnString()
		{
			var netObj = lastReturnVal as NetObj;
			if(netObj != null && netObj.instance != null)
			{
				return netObj.instance.ToString();
			}
			if(lastReturnVal != null)
			{
				return lastReturnVal.ToString();
			}
			return "null";
		}
		
		/// <summary>
		/// Usually returns the child wrapper made by wrapCall. The fallback branch covers a stored
		/// exception after a failure; that wrapper is not added to children.
		/// </summary>
		public NetObj ReturnObj()
		{
			if(lastReturnVal is NetObj)
			{
				return lastReturnVal as NetObj;
			}
			if(lastReturnVal != null)
			{
				return new NetObj(this, lastReturnVal);
			}
			return null;
		}
		
		#endregion
		
		#region helper functions
		
		/// <summary>
		/// Wraps a call in a try-catch and creates appropriate return values
		/// </summary>
		/// <param name="function">The call to execute</param>
		int wrapCall(VoidFunction function)
		{
			// Clearing these first keeps a previous call's result or error from showing through
			// after this one.
			lastReturnVal = null;
			lastError = null;
			lastStatus = 0;
			try
			{
				function();
				
				// if lastReturnVal consists of a value, wrap it in a NetObj and store its return point slot
				// for sub-steps of METHOD X() (e.g.: .ReturnObj().Call().ReturnObj().Call())
				if(lastReturnVal != null && !(lastReturnVal is NetObj))
				{
					// wrapInNetObj also adds the wrapper to children, so it is disposed with this one.
					lastReturnVal = wrapInNetObj(lastReturnVal);
				}
			}
			catch(Exception ex)
			{
				lastError = getErrorRecursive(ex);
				lastStatus = 1;
				
				// The exception itself is kept as the result, unwrapped, so ReturnString or
				// ReturnObj can expose it.
				lastReturnVal = ex;
			}
			finally
			{
				// Clearing here on both paths makes each parameter list apply to exactly one call.
				callParams.Clear();
			}
			
			return lastStatus;
		}
		
		NetObj wrapInNetObj(object o)
		{
			NetObj lastReturnNetObj = null;
			if(o != null)
			{
				lastReturnNetObj = new NetObj(this, o);
				children.Add(lastReturnNetObj);
			}
			return lastReturnNetObj;
		}
		
		string getErrorRecursive(Exception ex)
		{
			// Joins the message chain one line per level, outermost first; appending null for the
			// innermost level adds nothing.
			return ex.Message + (ex.InnerException != null ? Environment.NewLine + getErrorRecursive(ex.InnerException) : null);
		}
		
		/// <summary>
		/// Unwraps NetObj layers, then requires an exact type match through "is T". Example: a
		/// method returning int read through ReturnLong gives 0, the default of Int64, rather than
		/// a converted value.
		/// </summary>
		T returnAs<T>(object o)
		{
			if(o is NetObj)
			{
				return returnAs<T>((o as NetObj).instance);
			}
			else if(o != null && o is T)
			{
				return (T) o;
			}
			return (T) Activator.CreateInstance(typeof(T));
		}
		
		#region params
		
		public void AddParamBool(bool val)
		{
			addParam(val);
		}
		
		public void AddParamByte(Byte val)
		{
			addParam(val);
		}
		
		public void AddParamInt(int val)
		{
			addParam(val);
		}
		
		public void AddParamShort(Int16 val)
		{
			addParam(val);
		}
		
		public void AddParamLong(Int64 val)
		{
			addParam(val);
		}
		
		public void AddParamUInt(UInt32 val)
		{
			addParam(val);
		}
		
		public void AddParamUShort(UInt16 val)
		{
			addParam(val);
		}
		
		public void AddParamULong(UInt64 val)
		{
			addParam(val);
		}
		
		public void AddParamFloat(float val)
		{
			addParam(val);
		}
		
		public void AddParamDouble(double val)
		{
			addParam(val);
		}
		
		public void AddParamDecimal(decimal val)
		{
			addParam(val);
		}
		
		public void AddParamChar(char val)
		{
			addParam(val);
		}
		
		public void AddParamString(string val)
		{
			addParam(val);
		}
		
		public void AddParamObj(INetObj val)
		{
			addParam(val);
		}
		
		void addParam(object o)
		{
			// Wrappers are unwrapped so the invoked member receives the raw object or Type; a
			// wrapper with no instance adds null.
			if(o is NetObj)
			{
				addParam((o as NetObj).instance);
			}
			else
			{
				callParams.Add(o);
			}
		}
		
		#endregion
		
		#endregion
	}
}
