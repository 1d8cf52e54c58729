/*
 * Carries six menu group widths, marshalled inline as a fixed array of 32-bit integers.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagOleMenuGroupWidths
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] width;
    }
}
