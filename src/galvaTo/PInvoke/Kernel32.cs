/*
 * Declares kernel32 imports to create a console, get the console window handle and close a handle.
 */
using System;
using System.Runtime.InteropServices;

namespace galvaTo.PInvoke
{
    public static class Kernel32
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool AllocConsole();

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr GetConsoleWindow();
    }
}
