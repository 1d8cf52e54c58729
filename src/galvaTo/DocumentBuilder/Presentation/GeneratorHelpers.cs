using System;
using System.Drawing;

namespace galvato.DocumentBuilder.Presentation
{
    public static class GeneratorHelpers
    {
        /// <summary>
        /// True when position and size of both rectangles differ by no more than the tolerance.
        /// </summary>
        public static bool IsApproximately(RectangleF a, RectangleF b, float tolerance)
        {
            return Math.Abs(a.Left - b.Left) <= tolerance && Math.Abs(a.Top - b.Top) <= tolerance &&
                   Math.Abs(a.Width - b.Width) <= tolerance && Math.Abs(a.Height - b.Height) <= tolerance;
        }
    }
}
