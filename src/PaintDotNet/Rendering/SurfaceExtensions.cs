/*
 * Generic helpers for surfaces of any unmanaged pixel type. AsRegionPtr is the central step: it
 * checks for null and wraps the surface's Scan0, size and Stride in a RegionPtr that Clear and
 * Fill operate on. The file also builds 96-DPI SharedBitmap and SharedSurface views over the same
 * memory, and keeps obsolete members that cannot be called.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    public static class SurfaceExtensions
    {
        /// <summary>
        /// The surface itself is passed along with its memory description. Clear and Fill here and
        /// in SurfaceBgraExtensions get their null check from this method.
        /// </summary>
        public static unsafe RegionPtr<TPixel> AsRegionPtr<TPixel>(this ISurface<TPixel> surface)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));
            return new RegionPtr<TPixel>(surface, surface.Scan0, surface.Size(), surface.Stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Clear<TPixel>(this ISurface<TPixel> surface)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            surface.AsRegionPtr().Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Fill<TPixel>(this ISurface<TPixel> surface, TPixel color)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            surface.AsRegionPtr().Fill(color);
        }

        /// <summary>
        /// Takes an ISurfaceRef rather than a plain ISurface and passes it as the first argument of
        /// the SharedBitmap, which is built at 96 DPI on both axes.
        /// </summary>
        public static unsafe IBitmap<TPixel> CreateSharedBitmap<TPixel>(this ISurfaceRef<TPixel> surface)
            where TPixel : unmanaged, INaturalPixelInfo<TPixel>
        {
            Validate.IsNotNull(surface, nameof(surface));
            double dpi = 96;
            return new SharedBitmap<TPixel>(surface, surface.Scan0, surface.Size(), surface.Stride, dpi, dpi);
        }

        /// <summary>
        /// Only the pixel byte sizes are compared. For example, two 4-byte pixel types pass, while
        /// a 4-byte source with an 8-byte target throws. Scan0, size and Stride are reused
        /// unchanged, so each row keeps its byte layout.
        /// </summary>
        internal static unsafe ISurfaceRef<TPixelDst> Reinterpret<TPixelSrc, TPixelDst>(this ISurfaceRef<TPixelSrc> surface)
            where TPixelSrc : unmanaged, INaturalPixelInfo
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            if (sizeof(TPixelSrc) != sizeof(TPixelDst))
            {
                throw new ArgumentException("TPixelSrc and TPixelDst are not the same size");
            }

            return new SharedSurface<TPixelDst>(surface, (TPixelDst*)surface.Scan0, surface.Size(), surface.Stride);
        }

        [Obsolete("Use Fill() instead", true)]
        public static unsafe void Clear<TPixel>(ISurface<TPixel> surface, TPixel color)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));

            int width = surface.Width;
            int height = surface.Height;

            int bytesPerPixel = new TPixel().BytesPerPixel;
            int stride1 = width * bytesPerPixel;
            var spScan0 = surface.Scan0;
            var stride = surface.Stride;

            // When Stride equals width times bytes per pixel, rows have no padding between them
            // and the whole image is one run. For example, 100x50 pixels at 4 bytes with stride
            // 400 is filled as 5000 pixels in one call.
            if (stride == stride1)
            {
                // Height is widened to long before multiplying, so the pixel count cannot overflow
                // int on very large surfaces.
                long pixelCount = width * (long)height;
                BufferUtil.BitwiseFill(spScan0, color, pixelCount);
            }
            else
            {
                // Padded rows are filled one at a time, stepping Stride bytes per row so the
                // padding bytes are never written.
                for (int y = 0; y < height; ++y)
                {
                    BufferUtil.BitwiseFill(spScan0, color, width);
                    spScan0 = (TPixel*)((byte*)spScan0 + stride);
                }
            }
        }

        /// <summary>
        /// The pointer-returning extension methods are exposed here as nint values.
        /// </summary>
        [Obsolete("Do not use this method", true)]
        public static unsafe nint GetPointPointer<TPixel>(ISurface<TPixel> surface, int x, int y)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (nint)surface.GetPointPointer(x, y);
        }

        [Obsolete("Do not use this method", true)]
        public static unsafe nint GetRowPointer<TPixel>(ISurface<TPixel> surface, int row)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            return (nint)surface.GetRowPointer(row);
        }
    }
}
