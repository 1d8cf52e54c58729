/*
 * Finds a top-level window of the current Office process by its caption. GetWindowHandle picks
 * caption patterns for Excel or Word. It gathers every window of every thread in the process
 * through EnumThreadWindows. Each window's text is fetched with WM_GETTEXT and compared, ignoring
 * case, against each pattern filled with the caption, and the first match wins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using AddinExpress.MSO;

namespace galvato.MicrosoftOfficeAddin.OfficeShared
{
	internal static class Office2010WindowHelper
	{
		private const uint WM_GETTEXT = 0x0D;

		private delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "EnumThreadWindows")]
		private static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, StringBuilder lParam);

		/// <summary>
		/// Returns the window handle for the given type and title.
		/// </summary>
		/// <param name="caption">Window caption</param>
		/// <param name="hostApp">Host Application</param>
		/// <returns>Window handle</returns>
		public static int GetWindowHandle(string caption, ADXOfficeHostApp hostApp)
		{
			// Only windows of the running process are searched, so the lookup stays within the
			// host's own windows.
			var processId = Process.GetCurrentProcess().Id;
			switch (hostApp) {
				case ADXOfficeHostApp.ohaExcel:
					// The patterns cover title layouts with and without the "Microsoft" prefix;
					// for caption "Book1", Excel is checked against "Microsoft Excel - Book1",
					// "Book1 - Microsoft Excel", "Excel - Book1" and "Book1 - Excel". The IntPtr
					// is narrowed to int, and IntPtr.Zero becomes 0 when nothing matches.
					return GetWindowHandle(processId, caption, "Microsoft Excel - {0}", "{0} - Microsoft Excel", "Excel - {0}", "{0} - Excel").ToInt32();
				case ADXOfficeHostApp.ohaWord:
					return GetWindowHandle(processId, caption, "{0} - Microsoft Word", "{0} - Word").ToInt32();
				default:
					// Hosts other than Excel and Word are rejected with an exception.
					throw new ArgumentOutOfRangeException("hostApp");
			}
		}

		/// <summary>
		/// Queries Win32 APIs and returns all active window handles for an Office 2010 process.
		/// </summary>
		private static IEnumerable<IntPtr> EnumerateProcessWindowHandles(int processId)
		{
			var handles = new List<IntPtr>();

			foreach (ProcessThread thread in Process.GetProcessById(processId).Threads) {
				// The callback returns true so enumeration continues through all of the thread's
				// windows; handles are collected in thread order.
				EnumThreadWindows(thread.Id, (hWnd, lParam) => { handles.Add(hWnd); return true; }, IntPtr.Zero);
			}

			return handles;
		}

		private static IntPtr GetWindowHandle(int processId, string caption, params string[] captionFormats)
		{
			foreach (var handle in EnumerateProcessWindowHandles(processId)) {
				// The buffer holds up to 1000 characters and its capacity is passed as the maximum
				// to copy, so a longer title comes back cut short.
				var stringBuilder = new StringBuilder(1000);
				SendMessage(handle, WM_GETTEXT, stringBuilder.Capacity, stringBuilder);
				foreach (var format in captionFormats) {
					if (string.Equals(stringBuilder.ToString(), string.Format(format, caption), StringComparison.OrdinalIgnoreCase)) {
						return handle;
					}
				}
			}

			// Zero signals that no window caption matched any pattern.
			return IntPtr.Zero;
		}
	}
}
