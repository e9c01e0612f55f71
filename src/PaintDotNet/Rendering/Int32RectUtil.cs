using System;
using System.Windows;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Helpers for the integer rectangle of the older rendering code (System.Windows.Int32Rect).
    /// </summary>
    public static class Int32RectUtil
    {
        public static Int32Rect Zero => new Int32Rect(0, 0, 0, 0);

        public static Int32Rect FromEdges(int left, int top, int right, int bottom)
        {
            return new Int32Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// The smallest rectangle holding both, from their edges alone: an empty rectangle still
        /// counts with its position.
        /// </summary>
        public static Int32Rect Union(Int32Rect rect1, Int32Rect rect2)
        {
            int left = Math.Min(rect1.X, rect2.X);
            int top = Math.Min(rect1.Y, rect2.Y);
            int right = Math.Max(rect1.X + rect1.Width, rect2.X + rect2.Width);
            int bottom = Math.Max(rect1.Y + rect1.Height, rect2.Y + rect2.Height);
            return FromEdges(left, top, right, bottom);
        }
    }
}
