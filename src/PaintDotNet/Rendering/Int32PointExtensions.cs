/*
 * Adds a test for both coordinates being zero to Int32Point, along with a conversion to a
 * System.Drawing Point that keeps the same X and Y.
 */
using System.Diagnostics.Contracts;
using System.Windows;
using System.Drawing;

namespace PaintDotNet.Rendering
{
    public static class Int32PointExtensions
    {
        public static bool IsZero(this Int32Point pt)
        {
            return pt.X == 0 && pt.Y == 0;
        }

        public static System.Drawing.Point ToGdipPoint(this Int32Point pt)
        {
            return new System.Drawing.Point(pt.X, pt.Y);
        }
    }
}
