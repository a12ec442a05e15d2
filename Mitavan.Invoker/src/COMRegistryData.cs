using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Mitavan.Invoker
{
	/// <summary>
	/// Holds the registry values for one COM-visible class, taken from reflection.
	/// </summary>
	class COMRegistryData
	{
		public string CLSID { get; set; }
		
		public string OverrideProgId { get; set; }
		public bool HasOverrideProgId
		{
			get { return !string.IsNullOrEmpty(OverrideProgId); }
		}
		
		/// <summary>
		/// E.g. no ProgIdAttribute on Mitavan.Invoker.NetObj gives the key name
		/// "Mitavan.Invoker.NetObj".
		/// </summary>
		public string ProgIdOrClassName
		{
			get { return HasOverrideProgId ? OverrideProgId : ClassName; }
		}
		
		public string ClassName { get; set; }
		
		public string CodeBase { get; set; }

		public string AssemblyFullName { get; set; }
		public string AssemblyVersion { get; set; }
		public string RuntimeVersion { get; set; }
		
		public string ThreadingModel { get; set; }
		
		/// <summary>
		/// Creates a COMRegistryData structure if applicable
		/// </summary>
		public static COMRegistryData CreateIfComVisibleClass(Assembly assembly, Type t)
		{
			if(t == null || !t.IsClass)
			{
				return null;
			}
			
			
			bool isComVisible = false;
			// Inherited attributes count too; if several are found, the last one read decides.
			foreach(var attrObj in t.GetCustomAttributes(typeof(ComVisibleAttribute), true))
			{
				var attr = attrObj as ComVisibleAttribute;
				if(attr != null)
				{
					isComVisible = attr.Value;
				}
			}
			if(!isComVisible)
			{
				return null;
			}
			
			
			var data = new COMRegistryData();
			
			foreach(var attrObj in t.GetCustomAttributes(typeof(ProgIdAttribute), true))
			{
				var attr = attrObj as ProgIdAttribute;
				if(attr != null)
				{
					data.OverrideProgId = attr.Value;
				}
			}

			// I guess supporting more than one place where the CLSID can come from doesn't make any sense
			// (and not for ProgId either)
			data.CLSID = "{" + t.GUID.ToString().ToUpper() + "}";
			data.ClassName = t.FullName;
			
			data.CodeBase = assembly.CodeBase;
			
			data.AssemblyFullName = assembly.FullName;
			data.AssemblyVersion = assembly.GetName().Version.ToString();
			data.RuntimeVersion = assembly.ImageRuntimeVersion;
			
			// "Both" lets the object be created in either STA or MTA apartments.
			data.ThreadingModel = "Both";
			
			return data;
		}
	}
}
