/*
 * Command-line entry point that COM-registers an assembly, plus two sample routines that drive
 * NetObj. With "/register" (any case) and an optional DLL path, it loads that assembly, or uses
 * its own. It registers the assembly's COM-visible classes under HKLM when run as administrator
 * and under HKCU otherwise, or when the HKLM attempt throws. Other arguments do nothing, and an
 * uncaught exception is shown in a message box.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Principal;

namespace Mitavan.Invoker
{
	class Program
	{	
		static bool isAdministrator()
		{
		    WindowsIdentity identity = WindowsIdentity.GetCurrent();
		    WindowsPrincipal principal = new WindowsPrincipal(identity);
		    return principal.IsInRole (WindowsBuiltInRole.Administrator);
		}
		
		#region main
		
		public static void Main(string[] args)
		{
			try
			{
				if(args != null)
				{
					// Missing or null arguments become empty strings. Example: "/REGISTER" alone
					// registers this executable's own assembly.
					var operation = args.Length >= 1 ? args[0] ?? "" : "";
					var dllName = args.Length >= 2 ? args[1] ?? "" : "";
					
					// COM registration (DLLs, i.e. assemblies, only)
					if(operation.ToLower() == "/register")
					{
						var registrator = new COMRegistrator();
						
						Assembly currentAssembly = null;
						if(!string.IsNullOrEmpty(dllName))
						{
							currentAssembly = registrator.LoadAssembly(dllName);
						}
						else
						{
							currentAssembly = Assembly.GetExecutingAssembly();
						}
						
						// Null here means LoadAssembly already reported a missing or unloadable
						// file, so nothing is registered.
						if(currentAssembly != null)
						{
							// register in HKLM (for all users) or HKCU (for current user only)?
							bool registeredForAllUsers = false;
							if(isAdministrator())
							{
								// the inner try-catch is for catching if the HKLM-registering did go wrong for
								// some reason - in this case we manually cause a HKCU-registry!
								try
								{
									registrator.RegistryRootKey = Registry.LocalMachine;
									registrator.RegisterCOMVisibleTypes(currentAssembly);
									registeredForAllUsers = true;
								}
								catch(Exception)
								{
									Console.WriteLine("Error registering assembly in HKLM. Will proceed to register in HKCU");
								}
							}
							
							if(!registeredForAllUsers)
							{
								registrator.RegistryRootKey = Registry.CurrentUser;
								// This attempt is not caught locally; a failure reaches the outer
								// handler and its message box.
								registrator.RegisterCOMVisibleTypes(currentAssembly);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		
		/// <summary>
		/// Sample of a static call through a Type wrapper and of a constructor whose argument is
		/// added before CreateInstance. The Replace call turns "asdf1234asdf" into "____1234____".
		/// </summary>
		static void test2()
		{
			using(var netObj = new NetObj())
			{
				netObj.CreateType("System.IO.File");
				NetObj fileType = netObj.ReturnObj();
				fileType.AddParamString("c:\\temp\\testwrite.txt");
				fileType.AddParamString("asdfasdf");
				fileType.Call("WriteAllText");
				
				netObj.AddParamString("[a-z]");
				netObj.CreateInstance("System.Text.RegularExpressions.Regex");
				
				var regexObj = netObj.ReturnObj();
				regexObj.AddParamString("asdf1234asdf");
				regexObj.AddParamString("_");
				regexObj.Call("Replace");
				var replaced = regexObj.ReturnString();
			}
		}
		
		/// <summary>
		/// Sample that builds, through reflection only, a 10 by 20 int array whose indexes start at
		/// 1. It first fills two int[2] arrays with lengths {10, 20} and lower bounds {1, 1}, then
		/// passes them to Array.CreateInstance(Type, int[], int[]).
		/// </summary>
		void test()
		{
			using(var netObj = new NetObj())
			{
				// The culture saved here stays the one Dispose restores, even though the Excel
				// ProgID sets the culture again.
				netObj.SetCulture("en-US");
				netObj.CreateByProgId("Excel.Application");
				
				netObj.ReturnObj().Call("GetType");
				
				NetObj intType = null;
				NetObj arrayType = null;
				if(netObj.CreateType("System.Int32") == 0)
				{
					intType = netObj.ReturnObj();
				}
				if(netObj.CreateType("System.Object") == 0)
				{
					netObj.ReturnObj();
				}
				if(netObj.CreateType("System.Array") == 0)
				{
					arrayType = netObj.ReturnObj();
				}
				
				// parameters for "System.Array::CreateInstance"
				
				NetObj lengths = null;
				arrayType.AddParamObj(intType);
				arrayType.AddParamInt(2);
				if(arrayType.Call("CreateInstance") == 0)
				{
					lengths = arrayType.ReturnObj();
				}
				
				lengths.AddParamInt(10);
				lengths.AddParamInt(0);
				// Array.SetValue(value, index): stores 10 at index 0.
				lengths.Call("SetValue");
				
				lengths.AddParamInt(20);
				lengths.AddParamInt(1);
				lengths.Call("SetValue");

				
				NetObj lowerBounds = null;
				arrayType.AddParamObj(intType);
				arrayType.AddParamInt(2);
				if(arrayType.Call("CreateInstance") == 0)
				{
					lowerBounds = arrayType.ReturnObj();
				}
				
				lowerBounds.AddParamInt(1);
				lowerBounds.AddParamInt(0);
				lowerBounds.Call("SetValue");
				
				lowerBounds.AddParamInt(1);
				lowerBounds.AddParamInt(1);
				lowerBounds.Call("SetValue");
				
				
				arrayType.AddParamObj(intType);
				arrayType.AddParamObj(lengths);
				arrayType.AddParamObj(lowerBounds);
				if(arrayType.Call("CreateInstance") == 0)
				{
					var array = arrayType.ReturnObj();
				}
			}
		}
		
		#endregion
	}
}
