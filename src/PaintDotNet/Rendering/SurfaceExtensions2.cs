/*
 * Per-pixel and per-row access for generic surfaces, in checked and unchecked forms. The checked
 * variants validate the surface and the coordinates, then call the unchecked ones. The unchecked
 * ones compute an address from Scan0 and Stride through BitmapUtil, and reads and writes
 * dereference that address. Each Point2Int32 overload forwards to its int counterpart.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides extension methods that are compatible with the Surface class (which is now deleted).
    /// </summary>
    public static class SurfaceExtensions2
    {
        /// <summary>
        /// Bounds checking comes from GetPointPointer, which runs VerifyPointValue before computing
        /// the address.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel GetPoint<TPixel>(this ISurface<TPixel> surface, int x, int y)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return *surface.GetPointPointer(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TPixel GetPoint<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surface.GetPoint(pt.x, pt.y);
        }

        /// <summary>
        /// No coordinate check is made on this path, so the caller must keep x in [0, Width) and y
        /// in [0, Height).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel GetPointUnchecked<TPixel>(this ISurface<TPixel> surface, int x, int y)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return *surface.GetPointPointerUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static TPixel GetPointUnchecked<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surface.GetPointUnchecked(pt.x, pt.y);
        }

        /// <summary>
        /// Unlike GetPoint, an out-of-range point is reported by returning false; the pixel memory
        /// is left untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool SetPoint<TPixel>(this ISurface<TPixel> surface, int x, int y, TPixel value)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));

            // The uint cast turns negative values into large ones, e.g. x = -1 becomes 4294967295.
            // That value fails the comparison, so one test per axis rejects both negative and
            // too-large coordinates.
            if ((uint)x < surface.Width && (uint)y < surface.Height)
            {
                surface.SetPointUnchecked(x, y, value);
                return true;
            }
            else
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool SetPoint<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt, TPixel value)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surface.SetPoint(pt.x, pt.y, value);
        }

        /// <summary>
        /// The write goes straight through the unchecked address; the only check on this path is
        /// the null check inside GetPointPointerUnchecked.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void SetPointUnchecked<TPixel>(this ISurface<TPixel> surface, int x, int y, TPixel value)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            *surface.GetPointPointerUnchecked(x, y) = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetPointUnchecked<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt, TPixel value)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            surface.SetPointUnchecked(pt.x, pt.y, value);
        }

        /// <summary>
        /// The check order is null first, then the coordinates, and only then the address
        /// calculation.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointer<TPixel>(this ISurface<TPixel> surface, int x, int y)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));
            surface.VerifyPointValue(x, y);
            return surface.GetPointPointerUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointer<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surface.GetPointPointer(pt.x, pt.y);
        }

        /// <summary>
        /// Only Scan0 and Stride feed into the address; Width and Height play no part, which is why
        /// this variant does no bounds checking.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointerUnchecked<TPixel>(this ISurface<TPixel> surface, int x, int y)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));
            return BitmapUtil.GetPointPointer(surface.Scan0, surface.Stride, x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointerUnchecked<TPixel>(this ISurface<TPixel> surface, Point2Int32 pt)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return surface.GetPointPointerUnchecked(pt.x, pt.y);
        }

        /// <summary>
        /// The row index is checked with VerifyRowValue before the row address is computed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetRowPointer<TPixel>(this ISurface<TPixel> surface, int row)
            where TPixel: unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));
            surface.VerifyRowValue(row);
            return surface.GetRowPointerUnchecked(row);
        }

        /// <summary>
        /// The row address depends only on Scan0, Stride and the row index, with no check against
        /// Height.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetRowPointerUnchecked<TPixel>(this ISurface<TPixel> surface, int row)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface, nameof(surface));
            return BitmapUtil.GetRowPointer(surface.Scan0, surface.Stride, row);
        }
    }
}
