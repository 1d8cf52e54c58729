/*
 * Message record with window handle, message number, pointer-sized wParam and lParam, time and
 * point; default packing lets pointer-sized fields align natively in both 32- and 64-bit
 * processes.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    [ComConversionLoss, StructLayout(LayoutKind.Sequential)]
    public struct tagMSG
    {
        [ComConversionLoss]
        [ComAliasName("MsHtmHstInterop.wireHWND")]
        public IntPtr hwnd;
        public uint message;
        [ComAliasName("MsHtmHstInterop.UINT_PTR")]
        public UIntPtr wParam;
        [ComAliasName("MsHtmHstInterop.LONG_PTR")]
        public IntPtr lParam;
        public uint time;
        public tagPOINT pt;
    }
}
