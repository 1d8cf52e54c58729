/*
 * Pairs a context integer with a union-typed field, packed to 8 bytes.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _userHGLOBAL
    {
        public int fContext;
        public __MIDL_IWinTypes_0003 u;
    }
}
