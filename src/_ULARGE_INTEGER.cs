/*
 * Wraps one unsigned 64-bit value with 8-byte packing.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ULARGE_INTEGER
    {
        public ulong QuadPart;
    };
}
