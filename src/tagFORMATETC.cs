/*
 * Describes a data format: a format value, a raw target-device pointer, then aspect, index and
 * medium values, laid out sequentially with 4-byte packing.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [ComConversionLoss, StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagFORMATETC
    {
        [ComConversionLoss]
        [ComAliasName("MsHtmHstInterop.wireCLIPFORMAT")]
        public IntPtr cfFormat;
        [ComConversionLoss]
        public IntPtr ptd;
        public uint dwAspect;
        public int lindex;
        public uint tymed;
    }
}
