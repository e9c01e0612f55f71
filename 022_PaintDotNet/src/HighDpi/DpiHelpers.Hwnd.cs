using System;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer;

namespace PaintDotNet.HighDpi
{
    internal static partial class DpiHelpers
    {
        /// <summary>
        /// Converts the points in place between the window's logical coordinates (as the calling
        /// thread's DPI awareness sees them) and its physical pixels, through
        /// UIHelpers.ConvertBetweenHwndCoordinateSpaces, whose conversion enum has the same values.
        /// </summary>
        public static void ConvertBetweenHwndCoordinateSpaces(nint hwnd, HwndCoordinateConversion conversion, Span<Point2Double> points)
        {
            UIHelpers.ConvertBetweenHwndCoordinateSpaces(hwnd, (SystemLayer.HwndCoordinateConversion)conversion, points);
        }
    }
}
