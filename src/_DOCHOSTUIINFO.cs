/*
 * Sequential struct whose numbers marshal as 32-bit unsigned values and whose strings marshal as
 * pointers to null-terminated UTF-16 text.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [ComVisible(true)]
    public struct _DOCHOSTUIINFO
    {
        [MarshalAs(UnmanagedType.U4)]
        public uint cbSize;
        [MarshalAs(UnmanagedType.U4)]
        public uint dwFlags;
        [MarshalAs(UnmanagedType.U4)]
        public uint dwDoubleClick;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pchHostCss;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pchHostNS;
    }
}
