/*
 * P/Invoke declarations for listing the print spooler's printers: EnumPrinters fills a
 * caller-allocated unmanaged buffer with PRINTER_INFO_2 records, and this struct's layout lets
 * each record be read from that buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin.Printing.NativeMethods
{
    /// <summary>
    /// The print spooler's printer enumeration.
    /// </summary>
    public static class WinSpool
    {
        /// <summary>
        /// The values combine; LOCAL | CONNECTIONS (2 | 4 = 6) lists local printers and network
        /// printer connections in one call.
        /// </summary>
        [Flags]
        public enum PrinterEnumFlags : uint
        {
            PRINTER_ENUM_LOCAL = 0x00000002,
            PRINTER_ENUM_CONNECTIONS = 0x00000004
        }

        /// <summary>
        /// Field order and types must match the native record, or every field after a mismatch
        /// reads the wrong bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PRINTER_INFO_2
        {
            public string pServerName;
            public string pPrinterName;
            public string pShareName;
            public string pPortName;
            public string pDriverName;
            public string pComment;
            public string pLocation;
            /// <summary>
            /// Raw pointers, left unmarshalled.
            /// </summary>
            public IntPtr pDevMode;
            public string pSepFile;
            public string pPrintProcessor;
            public string pDatatype;
            public string pParameters;
            public IntPtr pSecurityDescriptor;
            public uint Attributes;
            public uint Priority;
            public uint DefaultPriority;
            public uint StartTime;
            public uint UntilTime;
            public uint Status;
            public uint cJobs;
            public uint AveragePPM;
        }

        /// <summary>
        /// Level 2 selects PRINTER_INFO_2 records; needed reports the buffer bytes required and
        /// returned the record count, and failures are read with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool EnumPrinters(PrinterEnumFlags flags, string name, uint level, IntPtr printerEnum, uint bufferSize, out uint needed, out uint returned);
    }
}
