using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Principal;

namespace Mitavan.Invoker
{
	/// <summary>
	/// Command line: "/register [assembly path]" registers the COM-visible classes; without a path
	/// it uses this executable.
	/// </summary>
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
					// A null element counts as an empty string, so ToLower below cannot throw.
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
								registrator.RegisterCOMVisibleTypes(currentAssembly);
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				// A message box shows errors even when the tool is run without a console.
				MessageBox.Show(ex.ToString());
			}
		}
		
		/// <summary>
		/// Sample usage: a static call through a Type wrapper, then a constructor call with
		/// parameters.
		/// </summary>
		static void test2()
		{
			using(var ni = new NetObj())
			{
				ni.CreateType("System.IO.File");
				NetObj nResult = ni.ReturnObj();
				nResult.AddParamString("c:\\temp\\testwrite.txt");
				nResult.AddParamString("asdfasdf");
				nResult.Call("WriteAllText");
				
				ni.AddParamString("[a-z]");
				ni.CreateInstance("System.Text.RegularExpressions.Regex");
				
				var regexObj = ni.ReturnObj();
				regexObj.AddParamString("asdf1234asdf");
				regexObj.AddParamString("_");
				regexObj.Call("Replace");
				var res = regexObj.ReturnString().ToString();
			}
		}
		
		/// <summary>
		/// Sample usage: Excel by ProgId, then Array.CreateInstance calls with wrapped Type and
		/// array arguments.
		/// </summary>
		void test()
		{
			using(var ni = new NetObj())
			{
				ni.SetCulture("en-US");
				ni.CreateByProgId("Excel.Application");
				
				ni.ReturnObj().Call("GetType");
				
				NetObj nInt = null;
				NetObj nArray = null;
				if(ni.CreateType("System.Int32") == 0)
				{
					nInt = ni.ReturnObj();
				}
				if(ni.CreateType("System.Object") == 0)
				{
					ni.ReturnObj();
				}
				if(ni.CreateType("System.Array") == 0)
				{
					nArray = ni.ReturnObj();
				}
				
				// parameters for "System.Array::CreateInstance"
				
				NetObj n1 = null;
				nArray.AddParamObj(nInt);
				nArray.AddParamInt(2);
				if(nArray.Call("CreateInstance") == 0)
				{
					n1 = nArray.ReturnObj();
				}
				
				n1.AddParamInt(10);
				n1.AddParamInt(0);
				n1.Call("SetValue");
				
				n1.AddParamInt(20);
				n1.AddParamInt(1);
				n1.Call("SetValue");

				
				NetObj n2 = null;
				nArray.AddParamObj(nInt);
				nArray.AddParamInt(2);
				if(nArray.Call("CreateInstance") == 0)
				{
					n2 = nArray.ReturnObj();
				}
				
				n2.AddParamInt(1);
				n2.AddParamInt(0);
				n2.Call("SetValue");
				
				n2.AddParamInt(1);
				n2.AddParamInt(1);
				n2.Call("SetValue");
				
				
				nArray.AddParamObj(nInt);
				nArray.AddParamObj(n1);
				nArray.AddParamObj(n2);
				if(nArray.Call("CreateInstance") == 0)
				{
					var final = nArray.ReturnObj();
				}
			}
		}
		
		#endregion
	}
}
