using System.Drawing;
using System.Runtime.InteropServices;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// A window rectangle as user32 fills it: the four edges in screen pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Right minus left by bottom minus top; edges 10 and 110 give a width of 100.
        /// </summary>
        public Size Size => new Size(Right - Left, Bottom - Top);
    }
}
