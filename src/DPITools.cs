using System;
using System.Drawing;

namespace galvato.MicrosoftOfficeAddin
{
    /// <summary>
    /// Converts sizes between the default 96 DPI, in which the add-in states and stores them, and
    /// the screen's DPI.
    /// </summary>
    internal static class DPITools
    {
        public const float DefaultDPI = 96f;

        /// <summary>
        /// The screen's horizontal (X) and vertical (Y) DPI.
        /// </summary>
        public static PointF GetDPI()
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new PointF(graphics.DpiX, graphics.DpiY);
            }
        }

        /// <summary>
        /// The screen's DPI over the default one, e.g. 1.5 on both axes at 144 DPI.
        /// </summary>
        public static PointF GetDPIScale()
        {
            PointF dpi = GetDPI();
            return new PointF(dpi.X / DefaultDPI, dpi.Y / DefaultDPI);
        }

        public static int Scale(int value, float fromDpi, float toDpi)
        {
            return (int)Math.Round(value * toDpi / fromDpi);
        }

        public static void ScaleFromDefault(ref int width, ref int height)
        {
            PointF dpi = GetDPI();
            width = Scale(width, DefaultDPI, dpi.X);
            height = Scale(height, DefaultDPI, dpi.Y);
        }

        public static void ScaleToDefault(ref int width, ref int height)
        {
            PointF dpi = GetDPI();
            width = Scale(width, dpi.X, DefaultDPI);
            height = Scale(height, dpi.Y, DefaultDPI);
        }

        public static int ScaleWidthFromDefault(int width)
        {
            return Scale(width, DefaultDPI, GetDPI().X);
        }
    }
}
