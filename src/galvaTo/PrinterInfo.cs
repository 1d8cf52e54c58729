using System;
using System.Runtime.InteropServices;
using galvato.MicrosoftOfficeAddin.Printing.NativeMethods;

namespace galvato
{
    public static class PrinterInfo
    {
        /// <summary>
        /// The printers the spooler knows under the flags, on the named server or this machine
        /// when name is null; null when the enumeration fails.
        /// </summary>
        public static WinSpool.PRINTER_INFO_2[] EnumPrinters(WinSpool.PrinterEnumFlags flags, string name)
        {
            // The first call only asks for the buffer size the printers need.
            WinSpool.EnumPrinters(flags, name, 2, IntPtr.Zero, 0, out var needed, out var returned);
            if (needed == 0)
            {
                return new WinSpool.PRINTER_INFO_2[0];
            }

            var buffer = Marshal.AllocHGlobal((int)needed);
            try
            {
                if (!WinSpool.EnumPrinters(flags, name, 2, buffer, needed, out needed, out returned))
                {
                    return null;
                }

                var printers = new WinSpool.PRINTER_INFO_2[returned];
                var size = Marshal.SizeOf(typeof(WinSpool.PRINTER_INFO_2));
                for (var i = 0; i < returned; i++)
                {
                    printers[i] = (WinSpool.PRINTER_INFO_2)Marshal.PtrToStructure(buffer + i * size, typeof(WinSpool.PRINTER_INFO_2));
                }

                return printers;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
