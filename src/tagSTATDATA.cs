/*
 * Links a data format and advise flags to a COM sink interface and its connection number.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagSTATDATA
    {
        public tagFORMATETC formatetc;
        public uint advf;
        [MarshalAs(UnmanagedType.Interface)]
        public IAdviseSink pAdvSink;
        public uint dwConnection;
    }
}
