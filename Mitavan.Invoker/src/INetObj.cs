/*
 * Declares the dual COM interface through which scripting clients drive NetObj. A client creates
 * or looks up an instance or type, fills a parameter list with AddParam calls, and invokes Get,
 * Set or Call by member name. It then reads the status, error text and result through the typed
 * Return methods.
 */
using System;
using System.Runtime.InteropServices;

namespace Mitavan.Invoker
{
	[ComVisible(true)]
	[Guid("8C192AFB-8B9F-4852-83AA-96E97940EFF1")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface INetObj
	{
		// create instances
		int CreateByProgId(string progId);
		int CreateInstance(string className);
		int CreateType(string typeName);
		
		// call destructors
		void Dispose();
		
		// some configuration
		int SetCulture(string cultureId);
		int LoadAssembly(string assemblyPath);
		
		// common operations
		int Get(string name);
		int Set(string name);
		int Call(string name);
		
		// call variables: prepare calls and generally return stuff
		void InitCall();
		/// <summary>
		/// Creation, configuration and invoke methods return the same value LastStatus reports
		/// afterwards: 0 on success, 1 on failure.
		/// </summary>
		int LastStatus();
		string LastError();
		
		bool ReturnBool();
		Byte ReturnByte();
		int ReturnInt();
		Int16 ReturnShort();
		Int64 ReturnLong();
		UInt32 ReturnUInt();
		UInt16 ReturnUShort();
		UInt64 ReturnULong();
		float ReturnFloat();
		double ReturnDouble();
		decimal ReturnDecimal();
		char ReturnChar();
		string ReturnString();
		
		/// <summary>
		/// Gives access to the result as another wrapper, so calls can be chained on returned
		/// objects.
		/// </summary>
		NetObj ReturnObj();
		
		void AddParamBool(bool val);
		void AddParamByte(Byte val);
		void AddParamInt(int val);
		void AddParamShort(Int16 val);
		void AddParamLong(Int64 val);
		void AddParamUInt(UInt32 val);
		void AddParamUShort(UInt16 val);
		void AddParamULong(UInt64 val);
		void AddParamFloat(float val);
		void AddParamDouble(double val);
		void AddParamDecimal(decimal val);
		void AddParamChar(char val);
		void AddParamString(string val);
		void AddParamObj(INetObj val);
	}
}
