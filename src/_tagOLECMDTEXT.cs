/*
 * Sequential struct of three counts plus a character buffer pointer kept as a raw IntPtr rather
 * than marshalled as a string.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [ComConversionLoss, StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _tagOLECMDTEXT
    {
        public uint cmdtextf;
        public uint cwActual;
        public uint cwBuf;
        [ComConversionLoss]
        public IntPtr rgwz;
    }
}
