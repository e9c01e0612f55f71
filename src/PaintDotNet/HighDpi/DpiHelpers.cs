/*
 * Reads the screen's horizontal logical DPI through GDI and converts it to a UI scale factor,
 * where 96 DPI means 1.0. The logPixels and uiScale fields are taken once, when the type is first
 * used, while GetUIScaleFactor queries the screen again on every call. The point and rectangle
 * conversions between window coordinate spaces both forward to a span-based overload of the same
 * name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.HighDpi
{
    internal static partial class DpiHelpers
    {
        private const int LOGPIXELSX = 88;

        /// <summary>
        /// Read once during type initialization; a GetDC failure here throws from the type
        /// initializer.
        /// </summary>
        private static readonly int logPixels = GetDeviceCaps(LOGPIXELSX);
        private static readonly float uiScale = logPixels / 96.0f;

        public static float GetUIScaleFactor()
        {
            // For example, 144 logical pixels per inch gives 144 / 96 = 1.5.
            return GetDeviceCaps(LOGPIXELSX) / 96.0f;
        }

        private static int GetDeviceCaps(int nIndex)
        {
            HDC hdc = HDC.NULL;
            
            try 
            {
                // A null window handle asks for the device context of the whole screen.
                hdc = TerraFX.Interop.Windows.Windows.GetDC(HWND.NULL);

                if (hdc == HDC.NULL)
                {
                    throw new Win32Exception("GetDC returned NULL");
                }

                return TerraFX.Interop.Windows.Windows.GetDeviceCaps(hdc, nIndex);
            }
            finally 
            {
                // Releases the DC only if one was obtained, so the throw above leaves nothing to
                // release.
                if (hdc != HDC.NULL) 
                {
                    TerraFX.Interop.Windows.Windows.ReleaseDC(HWND.NULL, hdc);
                }
            }
        }

        /// <summary>
        /// Maps a point linearly from one rectangle to another. With fromBounds (0,0,100,100),
        /// toBounds (0,0,200,200) and point (25,50), the result is (50,100).
        /// </summary>
        private static Point2Double TransformPointBetweenScaledBounds(RectDouble fromBounds, Point2Double fromPoint, RectDouble toBounds)
        {
            return new Point2Double(((fromPoint.X - fromBounds.Left) * toBounds.Width / fromBounds.Width) + toBounds.Left,
                                    ((fromPoint.Y - fromBounds.Top) * toBounds.Height / fromBounds.Height) + toBounds.Top);
        }

        public static Point2Double ConvertBetweenHwndCoordinateSpaces(nint hwnd, HwndCoordinateConversion conversion, Point2Double logicalPoint)
        {
            // Wraps the local copy of the point in a one-element span; the result is read back
            // from that same slot.
            var span = new Span<Point2Double>(ref logicalPoint);
            ConvertBetweenHwndCoordinateSpaces(hwnd, conversion, span);
            return span[0];
        }

        public static RectDouble ConvertBetweenHwndCoordinateSpaces(nint hwnd, HwndCoordinateConversion conversion, RectDouble logicalRect)
        {
            // Converts the two corners and rebuilds the rectangle from them, so width and height
            // follow from the converted corners.
            InlineArray2<Point2Double> points = default;
            points[0] = logicalRect.TopLeft;
            points[1] = logicalRect.BottomRight;
            Span<Point2Double> span = points;
            ConvertBetweenHwndCoordinateSpaces(hwnd, conversion, span);
            return RectDouble.FromCorners(span[0], span[1]);
        }
    }
}
