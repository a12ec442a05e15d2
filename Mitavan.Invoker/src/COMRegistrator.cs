using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Mitavan.Invoker
{
	/// <summary>
	/// Writes the registry entries that let COM create .NET classes through mscoree.dll.
	/// </summary>
	class COMRegistrator
	{  
		/// <summary>
		/// Root registry key where the COM should be registered:
		/// * Registry.CurrentUser - For current user only
		/// * Registry.LocalMachine - For all users system-wide
		/// </summary>
		public RegistryKey RegistryRootKey { get; set; }
		
		/// <summary>
		/// Creates a new COMRegistrator aimed at the current user
		/// </summary>
		public COMRegistrator()
		{
			RegistryRootKey = Registry.CurrentUser;
		}
		
		/// <summary>
		/// Tries to load a .NET assembly, file path specified via parameter.
		/// </summary>
		/// <param name="assemblyPath">File path of the .NET assembly</param>
		/// <returns>The loaded assembly, or null if it could not be loaded</returns>
		public Assembly LoadAssembly(string assemblyPath)
		{
			// Every failure path only writes to stderr and returns null, so callers must check the
			// result.
			if(string.IsNullOrEmpty(assemblyPath))
			{
				Console.Error.WriteLine("No target specified");
			}
			// File existence check
			else if(!System.IO.File.Exists(assemblyPath))
			{
				Console.Error.WriteLine("Specified assembly file cannot be found: " + assemblyPath);
			}
			else
			{
				try
				{
					return Assembly.LoadFile(assemblyPath);
				}
				catch(Exception ex)
				{
					Console.Error.WriteLine("Error loading assembly from file '" + assemblyPath + "': " + ex.Message);
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Tries to register all COM-visible classes within the given assembly
		/// </summary>
		public void RegisterCOMVisibleTypes(System.Reflection.Assembly assembly)
		{
			// One failing type aborts the remaining types; the exception is logged and rethrown,
			// so the caller learns that the registration failed.
			try
			{
				foreach(var type in assembly.GetTypes())
				{
					var data = COMRegistryData.CreateIfComVisibleClass(assembly, type);
					if(data != null)
					{
						addToRegistry(data);
					}
				}
			}
			catch(Exception ex)
			{
				Console.Error.WriteLine("Error COM-registering types from assembly: " + ex.ToString());
				throw;
			}
		}
		
		/// <summary>
		/// Handles all necessary creation of registry keys and values for a certain COM class
		/// </summary>
		void addToRegistry(COMRegistryData data)
		{
			// A missing Software\Classes key silently skips the class instead of creating it.
			using(var allClassesKey = RegistryRootKey.OpenSubKey(@"Software\Classes", true))
			{
				if(allClassesKey != null)
				{
					// Writes the ProgId-to-CLSID mapping first, then the CLSID entry that points
					// back to it.
					createClassNameKey(data, allClassesKey);
					using(var allCLSIDsKey = allClassesKey.CreateSubKey("CLSID"))
					{
						createCLSIDKey(data, allCLSIDsKey);
					}
				}
			}
		}
		
		void createCLSIDKey(COMRegistryData data, RegistryKey allCLSIDsKey)
		{
			// if key is already registered, try to unregister it first (in case GUID changed, incompatible
			// version, whatever)
			bool existsAlready;
			// Any existing CLSID tree is deleted whole, so values left over from an earlier
			// registration never survive.
			using(var keyClsid = allCLSIDsKey.OpenSubKey(data.CLSID))
			{
				existsAlready = keyClsid != null;
			}
			if(existsAlready)
			{
				allCLSIDsKey.DeleteSubKeyTree(data.CLSID);
			}
			
			using(var keyClsid = allCLSIDsKey.CreateSubKey(data.CLSID))
			{
				// The default value of the CLSID key is the full .NET class name.
				keyClsid.SetValue(null, data.ClassName);

				createInprocServerKey(data, keyClsid);
				createProgIdKey(data, keyClsid);
				
				createImplementedCategoriesKey(keyClsid);
			}
		}
		
		void createClassNameKey(COMRegistryData data, RegistryKey allClassesKey)
		{
			// if the class name key is already registered, remove it first
			bool existsAlready;
			using(var keyClassName = allClassesKey.OpenSubKey(data.ProgIdOrClassName))
			{
				existsAlready = keyClassName != null;
			}
			if(existsAlready)
			{
				allClassesKey.DeleteSubKeyTree(data.ProgIdOrClassName);
			}
			
			using(var keyClassName = allClassesKey.CreateSubKey(data.ProgIdOrClassName))
			{
				keyClassName.SetValue(null, data.ClassName);
				
				using(var keyCLSID = keyClassName.CreateSubKey("CLSID"))
				{
					keyCLSID.SetValue(null, data.CLSID);
				}
			}
		}
		
		void createInprocServerKey(COMRegistryData data, RegistryKey keyClsid)
		{
			// I don't know why the class name is also needed here - but this is
			// the way how COM works here (probably also COM subsystem-internal reasons)
			using(var keyInprocServer32 = keyClsid.CreateSubKey("InprocServer32"))
			{
				// hardcoded mscoree.dll (common-language-runtime execution engine DLL)
				keyInprocServer32.SetValue(null, "mscoree.dll");
				
				// "Class", "Assembly", "RuntimeVersion" and "CodeBase" tell mscoree.dll which type
				// to load and from where.
				keyInprocServer32.SetValue("ThreadingModel", data.ThreadingModel);
				
				keyInprocServer32.SetValue("Class", data.ClassName);
				keyInprocServer32.SetValue("Assembly", data.AssemblyFullName);
				keyInprocServer32.SetValue("RuntimeVersion", data.RuntimeVersion);
				keyInprocServer32.SetValue("CodeBase", data.CodeBase);
				
				using(var keyAssemblyVersion = keyInprocServer32.CreateSubKey(data.AssemblyVersion))
				{
					keyAssemblyVersion.SetValue("Class", data.ClassName);
					keyAssemblyVersion.SetValue("Assembly", data.AssemblyFullName);
					keyAssemblyVersion.SetValue("RuntimeVersion", data.RuntimeVersion);
					keyAssemblyVersion.SetValue("CodeBase", data.CodeBase);
				}
			}
		}
		
		void createProgIdKey(COMRegistryData data, RegistryKey keyClsid)
		{
			// The ProgId subkey is written only when a ProgIdAttribute supplies one; otherwise the
			// class name key serves on its own.
			if(data.HasOverrideProgId)
			{
				using(var keyProgId = keyClsid.CreateSubKey("ProgId"))
				{
					keyProgId.SetValue(null, data.ProgIdOrClassName);
				}
			}
		}
		
		void createImplementedCategoriesKey(RegistryKey keyClsid)
		{
			// hardcoded .NET Category ID (replaces HKCR\Component Categories - as can be found for AutoCAD COM objects, e.g.)
			using(var keyImplementedCategories = keyClsid.CreateSubKey("Implemented Categories"))
			{
				// The subkey only has to exist; the empty using just disposes the handle it
				// returns.
				using(keyImplementedCategories.CreateSubKey("{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}"))
				{}
			}
		}
	}
}
