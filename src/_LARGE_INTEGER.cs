/*
 * Wraps one signed 64-bit value with 8-byte packing.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _LARGE_INTEGER
    {
        public long QuadPart;
    }
}
