using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    partial class WindowsUtil
    {
        /// <summary>
        /// Copies each rectangle (X, Y, width, height) into RECT form (left, top, right, bottom);
        /// the destination must hold at least as many RECTs as there are rectangles.
        /// </summary>
        public static void ConvertToRECTs(ReadOnlySpan<RectInt32> rects, Span<RECT> dstRECTs)
        {
            if (dstRECTs.Length < rects.Length)
            {
                throw new ArgumentException("the destination is smaller than the source", nameof(dstRECTs));
            }

            for (int i = 0; i < rects.Length; ++i)
            {
                RectInt32 rect = rects[i];
                dstRECTs[i] = new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
        }

        /// <summary>
        /// The same for a native array, which must hold rects.Length RECTs.
        /// </summary>
        public static unsafe void ConvertToRECTs(ReadOnlySpan<RectInt32> rects, RECT* pDstRECTs)
        {
            ConvertToRECTs(rects, new Span<RECT>(pDstRECTs, rects.Length));
        }
    }
}
