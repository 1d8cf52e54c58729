/*
 * Pairs a command identifier with its flags as two 32-bit values.
 */
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _tagOLECMD
    {
        public uint cmdID;
        public uint cmdf;
    }
}
