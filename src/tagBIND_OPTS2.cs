/*
 * Sequential struct of seven 32-bit option fields followed by a raw pointer to server information;
 * field order must stay fixed to match the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [ComConversionLoss, StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagBIND_OPTS2
    {
        public uint cbStruct;
        public uint grfFlags;
        public uint grfMode;
        public uint dwTickCountDeadline;
        public uint dwTrackFlags;
        public uint dwClassContext;
        public uint locale;
        [ComConversionLoss]
        public IntPtr pServerInfo;
    }
}
