using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi
{
    internal static partial class DpiHelpers
    {
        /// <summary>
        /// Converts the points in place between the window's logical coordinates (as the calling
        /// thread's DPI awareness sees them) and its physical pixels: the window's bounds are read
        /// in both spaces, and each point is mapped linearly from the one to the other.
        /// </summary>
        public static void ConvertBetweenHwndCoordinateSpaces(nint hwnd, HwndCoordinateConversion conversion, Span<Point2Double> points)
        {
            RectDouble logicalBounds = GetWindowBounds(hwnd);

            RectDouble physicalBounds;
            using (new SetThreadDpiAwarenessContextScope(DpiAwarenessContext.PerMonitorAwareV2))
            {
                physicalBounds = GetWindowBounds(hwnd);
            }

            RectDouble fromBounds;
            RectDouble toBounds;
            switch (conversion)
            {
                case HwndCoordinateConversion.LogicalToPhysical:
                    fromBounds = logicalBounds;
                    toBounds = physicalBounds;
                    break;

                case HwndCoordinateConversion.PhysicalToLogical:
                    fromBounds = physicalBounds;
                    toBounds = logicalBounds;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(conversion, nameof(conversion));
            }

            for (int i = 0; i < points.Length; ++i)
            {
                points[i] = TransformPointBetweenScaledBounds(fromBounds, points[i], toBounds);
            }
        }

        private static unsafe RectDouble GetWindowBounds(nint hwnd)
        {
            RECT rect;
            if (!TerraFX.Interop.Windows.Windows.GetWindowRect((HWND)hwnd, &rect))
            {
                throw new Win32Exception(Marshal.GetLastPInvokeError(), "GetWindowRect failed");
            }

            return RectDouble.FromEdges(rect.left, rect.top, rect.right, rect.bottom);
        }
    }
}
