/*
 * Declares the COM-visible dual interface through which script clients drive a NetObj: create or
 * load a target, add typed parameters, invoke members by name, and read typed results plus status
 * and error text. The fixed Guid gives the interface a stable COM identity. The dual interface
 * type exposes it both through IDispatch for late binding and through a vtable.
 */
using System;
using System.Runtime.InteropServices;

namespace Mitavan.Invoker
{
    /// <summary>
    /// This is basically just a copy of NetObj, but we need an interface to make this available through COM.  A signature is 
    /// needed, so that late-bound VBScript works properly.
    /// </summary>
    [Guid("8C192AFB-8B9F-4852-83AA-96E97940EFF1")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetObj
    {
        int CreateByProgId(string progId);
        int CreateInstance(string className);
        int CreateType(string typeName);
        void Dispose();
        int SetCulture(string cultureId);
        int LoadAssembly(string assemblyPath);
        int Get(string name);
        int Set(string name);
        int Call(string name);
        void InitCall();
        int LastStatus();
        string LastError();

        /// <summary>
        /// There is one typed result getter per primitive type, so each has a concrete COM
        /// signature.
        /// </summary>
        bool ReturnBool();
        byte ReturnByte();
        int ReturnInt();
        short ReturnShort();
        long ReturnLong();
        uint ReturnUInt();
        ushort ReturnUShort();
        ulong ReturnULong();
        float ReturnFloat();
        double ReturnDouble();
        decimal ReturnDecimal();
        char ReturnChar();
        string ReturnString();
        NetObj ReturnObj();

        /// <summary>
        /// The parameter adders mirror the Return methods type for type.
        /// </summary>
        void AddParamBool(bool val);
        void AddParamByte(byte val);
        void AddParamInt(int val);
        void AddParamShort(short val);
        void AddParamLong(long val);
        void AddParamUInt(uint val);
        void AddParamUShort(ushort val);
        void AddParamULong(ulong val);
        void AddParamFloat(float val);
        void AddParamDouble(double val);
        void AddParamDecimal(decimal val);
        void AddParamChar(char val);
        void AddParamString(string val);
        void AddParamObj(INetObj val);
    }
}
