/*
 * Holds one 64-bit value as low then high 32-bit halves.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _FILETIME
    {
        public uint dwLowDateTime;
        public uint dwHighDateTime;
    };
}
