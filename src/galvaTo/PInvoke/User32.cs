using System;
using System.Runtime.InteropServices;

namespace galvato.PInvoke
{
    public static class User32
    {
        /// <summary>
        /// Returns the message number registered for the name, the same for the same name; 0 when
        /// registering fails.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string lpString);
    }
}
