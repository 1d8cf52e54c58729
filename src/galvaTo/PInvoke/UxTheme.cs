/*
 * Declares the uxtheme SetWindowTheme import, bound by its exact export name.
 */
using System;
using System.Runtime.InteropServices;

namespace galvaTo.PInvoke
{
    public static class UxTheme
    {
        [DllImport("UxTheme.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public extern static Int32 SetWindowTheme(IntPtr hwnd, String subAppName, String subIdList);
    }
}
