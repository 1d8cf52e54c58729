using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// The handle union of _userHGLOBAL: all three members share offset 0, so writing one
    /// overwrites the others.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 8)]
    public struct __MIDL_IWinTypes_0003
    {
        [FieldOffset(0)]
        public int hInproc;
        [ComConversionLoss]
        [FieldOffset(0)]
        public IntPtr hRemote;
        [FieldOffset(0)]
        public long hInproc64;
    }
}
