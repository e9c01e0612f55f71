using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

/// <summary>
/// Helpers of the surfaces that hold their pixels in memory: the address of a row, and the copy
/// of a surface's pixels from an offset into another surface.
/// </summary>
internal static unsafe class SurfaceUtil
{
    /// <summary>
    /// The first pixel of row <paramref name="y"/>, <paramref name="stride"/> bytes per row after
    /// <paramref name="scan0"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte* GetRowPointer(byte* scan0, int stride, int y)
    {
        return scan0 + ((long)y * stride);
    }

    /// <summary>
    /// The first pixel of row <paramref name="y"/>, <paramref name="stride"/> bytes per row after
    /// <paramref name="scan0"/>.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TPixel* GetRowPointer<TPixel>(TPixel* scan0, int stride, int y)
        where TPixel : unmanaged
    {
        return (TPixel*)((byte*)scan0 + ((long)y * stride));
    }

    /// <summary>
    /// Copies the pixels of <paramref name="src"/> from <paramref name="renderOffset"/> onward into
    /// <paramref name="dst"/>, as many as both have: the part of dst past src's edge is left as
    /// it is.
    /// </summary>
    public static void RenderImpl<TPixel>(ISurface<TPixel> src, ISurface<TPixel> dst, Point2Int32 renderOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        RenderImpl(src.Scan0, src.Width, src.Height, src.Stride, dst, renderOffset);
    }

    /// <summary>
    /// The same copy for a surface held in a struct, which is not boxed to make the call.
    /// </summary>
    public static void RenderImpl<TSurface, TPixel>(ref TSurface src, ref ISurface<TPixel> dst, Point2Int32 renderOffset)
        where TSurface : struct, ISurface<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        RenderImpl(src.Scan0, src.Width, src.Height, src.Stride, dst, renderOffset);
    }

    private static void RenderImpl<TPixel>(TPixel* srcScan0, int srcWidth, int srcHeight, int srcStride, ISurface<TPixel> dst, Point2Int32 renderOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        if (renderOffset.X < 0 || renderOffset.Y < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(renderOffset));
        }

        int copyWidth = Math.Min(dst.Width, srcWidth - renderOffset.X);
        int copyHeight = Math.Min(dst.Height, srcHeight - renderOffset.Y);
        if (copyWidth <= 0 || copyHeight <= 0)
        {
            return;
        }

        TPixel* dstScan0 = dst.Scan0;
        int dstStride = dst.Stride;
        long rowBytes = (long)copyWidth * sizeof(TPixel);
        for (int y = 0; y < copyHeight; ++y)
        {
            TPixel* pSrc = GetRowPointer(srcScan0, srcStride, renderOffset.Y + y) + renderOffset.X;
            TPixel* pDst = GetRowPointer(dstScan0, dstStride, y);
            Buffer.MemoryCopy(pSrc, pDst, rowBytes, rowBytes);
        }
    }
}
