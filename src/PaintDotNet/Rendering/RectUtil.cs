using System;
using System.Windows;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Helpers for the floating-point rectangle of the older rendering code (System.Windows.Rect).
    /// </summary>
    public static class RectUtil
    {
        public static Rect FromEdges(double left, double top, double right, double bottom)
        {
            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// The smallest integer rectangle that covers rect: its left and top are rounded down and
        /// its right and bottom rounded up.
        /// </summary>
        public static Int32Rect Int32Bound(this Rect rect)
        {
            int left = (int)Math.Floor(rect.Left);
            int top = (int)Math.Floor(rect.Top);
            int right = (int)Math.Ceiling(rect.Right);
            int bottom = (int)Math.Ceiling(rect.Bottom);
            return Int32RectUtil.FromEdges(left, top, right, bottom);
        }
    }
}
