/*
 * Reports the size of a process's main window through the Win32 placement and rectangle calls. A
 * maximized window gets the working area of its screen, and the primary screen's working area is
 * used when no size can be read.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace galvato.MicrosoftOfficeAddin
{
    public static class WindowSizeHelper
    {
        #region Types

        /// <summary>
        /// The values match the Win32 show-window codes that are read back into
        /// WINDOWPLACEMENT.showCmd.
        /// </summary>
        public enum ShowWindowCommands : int
        {
            Hide = 0,
            Normal = 1,
            Minimized = 2,
            Maximized = 3,
        }

        #endregion Types

        #region Methods

        public static Size GetCurrentMainWindowSize()
        {
            Process windowProcess = Process.GetCurrentProcess();
            return GetMainWindowSize(windowProcess);
        }

        public static Size GetMainWindowSize(Process process)
        {
            IntPtr handle = process.MainWindowHandle;

            WINDOWPLACEMENT windowPlacement = new WINDOWPLACEMENT();
            windowPlacement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
            if (GetWindowPlacement(handle, ref windowPlacement))
            {
                // A maximized window is sized to the working area of the screen that holds it,
                // which excludes the taskbar, instead of to its raw rectangle.
                if (windowPlacement.showCmd == ShowWindowCommands.Maximized)
                {
                    Screen primaryScreen = Screen.FromHandle(handle);
                    return primaryScreen.WorkingArea.Size;
                }
                else
                {
                    // Normal and minimized windows report their current window rectangle.
                    if (GetWindowRect(handle, out RECT rect))
                    {
                        return rect.Size;
                    }
                }
            }

            // Reached when either call fails, for example when the process has no main window and
            // the handle is zero.
            return Screen.PrimaryScreen.WorkingArea.Size;
        }

        #endregion Methods

        #region PInvoke

        [DllImport("user32.dll")]
        private static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [StructLayout(LayoutKind.Sequential)]
        [Serializable]
        public struct WINDOWPLACEMENT
        {
            /// <summary>
            /// This is set to the structure size before the call.
            /// </summary>
            public int length;
            public int flags;
            /// <summary>
            /// Declared as the int-based enum so the native field is read directly as a named
            /// value.
            /// </summary>
            public ShowWindowCommands showCmd;
            public Point ptMinPosition;
            public Point ptMaxPosition;
            public Rectangle rcNormalPosition;
        }

        #endregion PInvoke
    }
}
