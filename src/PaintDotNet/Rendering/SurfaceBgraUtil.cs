/*
 * Compares two equally sized BGRA surfaces pixel for pixel. Generic ref parameters let struct
 * surface types be passed without boxing or copying.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Rendering
{
    internal static class SurfaceBgraUtil
    {
        public static unsafe bool ArePixelsEqual<TSurface1, TSurface2>(ref TSurface1 first, ref TSurface2 second)
            where TSurface1 : ISurface<ColorBgra>
            where TSurface2 : ISurface<ColorBgra>
        {
            int firstWidth = first.Width;
            int secondWidth = second.Width;

            // Different widths or heights throw ArgumentException instead of returning false.
            if (firstWidth != second.Width)
            {
                throw new ArgumentException("the two surface's sizes must match");
            }

            int firstHeight = first.Height;
            int secondHeight = second.Height;

            if (firstHeight != secondHeight)
            {
                throw new ArgumentException("the two surface's sizes must match");
            }

            int width = firstWidth;
            int height = firstHeight;
            // Only width times sizeof(ColorBgra) bytes per row are compared, so padding between
            // rows is ignored.
            int bytesWide = width * sizeof(ColorBgra);
            int firstStride = first.Stride;
            int secondStride = second.Stride;

            var pFirst = first.Scan0;
            var pSecond = second.Scan0;

            for (int y = 0; y < height; ++y)
            {
                if (!EquatableUtil.Equals(pFirst, pSecond, bytesWide))
                {
                    return false;
                }

                // Each pointer steps by its own stride, so surfaces with strides 48 and 64 still
                // compare matching rows; the loop returns false at the first row that differs.
                pFirst = (ColorBgra*)((byte*)pFirst + firstStride);
                pSecond = (ColorBgra*)((byte*)pSecond + secondStride);
            }

            return true;
        }
    }
}
