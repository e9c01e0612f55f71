using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;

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

        /// <summary>
        /// Converts RECTs (left, top, right, bottom) to RectInt32s (X, Y, width, height), as the
        /// CastRECT operator does. The two arrays may be the same memory: each element is read
        /// before it is written.
        /// </summary>
        public static unsafe void ConvertToRectInt32s(RECT* pRECTs, RectInt32* pDstRects, nint count)
        {
            for (nint i = 0; i < count; ++i)
            {
                RECT rect = pRECTs[i];
                pDstRects[i] = (RectInt32)__cast(in rect);
            }
        }

        /// <summary>
        /// Converts native float rectangles (edges) to RectFloats; the destination must hold at
        /// least as many rectangles as the source.
        /// </summary>
        public static void ConvertToRectFloats(ReadOnlySpan<D2D_RECT_F> rects, Span<RectFloat> dstRects)
        {
            if (dstRects.Length < rects.Length)
            {
                throw new ArgumentException("the destination is smaller than the source", nameof(dstRects));
            }

            for (int i = 0; i < rects.Length; ++i)
            {
                dstRects[i] = __cast(in rects[i]);
            }
        }

        /// <summary>
        /// Converts native unsigned rectangles (edges) to RectInt32s; an edge beyond int.MaxValue
        /// throws OverflowException.
        /// </summary>
        public static void ConvertToRectInt32s(ReadOnlySpan<D2D_RECT_U> rects, Span<RectInt32> dstRects)
        {
            if (dstRects.Length < rects.Length)
            {
                throw new ArgumentException("the destination is smaller than the source", nameof(dstRects));
            }

            for (int i = 0; i < rects.Length; ++i)
            {
                D2D_RECT_U rect = rects[i];
                dstRects[i] = RectInt32.FromEdges(checked((int)rect.left), checked((int)rect.top), checked((int)rect.right), checked((int)rect.bottom));
            }
        }

        /// <summary>
        /// Converts RectFloats to native float rectangles (edges); an infinite rectangle gets
        /// infinite edges.
        /// </summary>
        public static void ConvertToD2D_RECT_Fs(ReadOnlySpan<RectFloat> rects, Span<D2D_RECT_F> dstRects)
        {
            if (dstRects.Length < rects.Length)
            {
                throw new ArgumentException("the destination is smaller than the source", nameof(dstRects));
            }

            for (int i = 0; i < rects.Length; ++i)
            {
                dstRects[i] = __cast(in rects[i]);
            }
        }

        /// <summary>
        /// Converts RectInt32s to native unsigned rectangles (edges); a negative edge throws
        /// OverflowException.
        /// </summary>
        public static void ConvertToD2D_RECT_Us(ReadOnlySpan<RectInt32> rects, Span<D2D_RECT_U> dstRects)
        {
            if (dstRects.Length < rects.Length)
            {
                throw new ArgumentException("the destination is smaller than the source", nameof(dstRects));
            }

            for (int i = 0; i < rects.Length; ++i)
            {
                dstRects[i] = (D2D_RECT_U)__cast(in rects[i]);
            }
        }
    }
}
