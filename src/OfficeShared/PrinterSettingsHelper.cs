/*
 * Resolves a printer name string into a normalised printer name and a driver name by matching it
 * against the printers the spooler enumerates. Setting ActivePrinter runs the lookup only when the
 * value changes, ignoring case. The results are kept in static fields read through DriverName and
 * PrinterName.
 */
using System;
using galvato.MicrosoftOfficeAddin.Printing.NativeMethods;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	public static class PrinterSettingsHelper
	{
		private static string fActivePrinter;
		private static string fDriverName;
		private static string fPrinterName;

		public static string ActivePrinter
		{
			set
			{
				// The comparison ignores case, so setting the same name in other casing does not
				// enumerate printers again.
				if (string.Compare(fActivePrinter, value, true) != 0)
				{
					fActivePrinter = value;
					RefreshData();
				}
			}
		}

		public static string DriverName => fDriverName;

		public static string PrinterName => fPrinterName;

		private static void RefreshData()
		{
			WinSpool.PRINTER_INFO_2[] printers = galvato.PrinterInfo.EnumPrinters(WinSpool.PrinterEnumFlags.PRINTER_ENUM_LOCAL |
				WinSpool.PrinterEnumFlags.PRINTER_ENUM_CONNECTIONS, null);

			if (printers == null)
				throw new Exception("Unable to get local printers");

			// Tracks the length of the best local match so far. If no printer matches, the
			// previous printer and driver names remain.
			int localMatchLength = 0;
			foreach (WinSpool.PRINTER_INFO_2 p in printers)
			{
				// Printers with both a server and a share name take this branch. Once a local
				// printer has matched they are skipped, and the first of them that matches ends
				// the loop.
				if (p.pServerName != null && p.pShareName != null)
				{
					if (localMatchLength > 0)
						continue;
					if ((fActivePrinter.IndexOf(p.pServerName, StringComparison.InvariantCultureIgnoreCase) >= 0) &&
						(fActivePrinter.IndexOf(p.pShareName, StringComparison.InvariantCultureIgnoreCase) >= 0) ||
						string.Compare(fActivePrinter, p.pPrinterName, true) == 0)
					{
						// Backslashes are stripped from the server name, so server "\\srv" with
						// share "Laser" becomes "srv\Laser".
						fPrinterName = p.pServerName.Replace(@"\", string.Empty) + @"\" + p.pShareName;
						fDriverName = p.pDriverName;
						break;
					}
				}
				else
				{
					if (fActivePrinter.IndexOf(p.pPrinterName, StringComparison.InvariantCultureIgnoreCase) >= 0 &&
						p.pPrinterName.Length > localMatchLength)
					{
						fPrinterName = p.pPrinterName.TrimStart(new[] { '\\' });
						if (!fPrinterName.Contains(@"\"))
						{
							// A name without a backslash is qualified with the machine name, so
							// "HP Laser" on machine PC1 becomes "PC1\HP Laser".
							fPrinterName = string.Format(@"{0}\{1}", Environment.MachineName, p.pPrinterName);
						}
						fDriverName = p.pDriverName;
						localMatchLength = p.pPrinterName.Length;
					}
				}
			}
		}
	}
}
