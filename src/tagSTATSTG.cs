/*
 * Storage statistics: a name marshalled as a UTF-16 string pointer, then type, 64-bit size, three
 * timestamps, mode, lock flags, class GUID and state bits, packed to 8 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagSTATSTG
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        public uint type;
        public _ULARGE_INTEGER cbSize;
        public _FILETIME mtime;
        public _FILETIME ctime;
        public _FILETIME atime;
        public uint grfMode;
        public uint grfLocksSupported;
        public Guid clsid;
        public uint grfStateBits;
        public uint reserved;
    }
}
