/*
 * Extension methods for BGRA surfaces that wrap a surface's pixel memory (its Scan0, size and
 * Stride) in a RegionPtr and pass that region to pixel kernels for alpha conversion, clearing,
 * filling and bilinear sampling. CreateSharedBitmapBgra32 first asks the surface for a bitmap
 * reference of its own and otherwise builds a SharedBitmap over the same memory. The obsolete
 * members at the end forward to the current extension methods, but any call to them fails to
 * compile.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering
{
    public static class SurfaceBgraExtensions
    {
        /// <summary>
        /// Converts all pixel data from 32-bit BGRA (that is, non-premultiplied alpha) to 32-bit
        /// PBGRA (that is, premultiplied alpha).
        /// </summary>
        /// <param name="surface">The <see cref="ISurface{TPixel}"/> to operate on.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="surface"/> is null.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertToPremultipliedAlpha(this ISurface<ColorBgra> surface)
        {
            // The region is cast to the target pixel type before the kernel runs, and the kernel
            // gets only this one region, so the conversion works over the surface's own pixel
            // memory.
            PixelKernels.ConvertBgra32ToPbgra32(surface.AsRegionPtr().Cast<ColorPbgra32>());
        }

        /// <inheritdoc cref="ConvertToPremultipliedAlpha(ISurface{ColorBgra})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertToPremultipliedAlpha(this ISurface<ColorBgra32> surface)
        {
            PixelKernels.ConvertBgra32ToPbgra32(surface.AsRegionPtr().Cast<ColorPbgra32>());
        }

        /// <summary>
        /// Converts all pixel data from 32-bit PBGRA (that is, premultiplied alpha) to 32-bit BGRA
        /// (that is, non-premultiplied alpha) with the same alpha value.
        /// </summary>
        /// <param name="surface">The <see cref="ISurface{TPixel}"/> to operate on.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="surface"/> is null.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertFromPremultipliedAlpha(this ISurface<ColorBgra> surface)
        {
            // Same pattern as the premultiply path, but the region is typed as the
            // non-premultiplied target format before the kernel runs.
            PixelKernels.ConvertPbgra32ToBgra32(surface.AsRegionPtr().Cast<ColorBgra32>());
        }

        /// <inheritdoc cref="ConvertFromPremultipliedAlpha(ISurface{ColorBgra})"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertFromPremultipliedAlpha(this ISurface<ColorBgra32> surface)
        {
            // No Cast is needed here because the surface already holds ColorBgra32 pixels.
            PixelKernels.ConvertPbgra32ToBgra32(surface.AsRegionPtr());
        }

        /// <summary>
        /// Returns a bitmap over the surface's pixels. It prefers a reference created by the
        /// surface itself and builds a SharedBitmap only when the surface is not an IObjectRef or
        /// TryCreateRef gives back no IBitmap&lt;ColorBgra32&gt;.
        /// </summary>
        internal static unsafe IBitmap<ColorBgra32> CreateSharedBitmapBgra32(this ISurface<ColorBgra> surface)
        {
            if (surface is IObjectRef surfaceRef
                && surfaceRef.TryCreateRef<IBitmap<ColorBgra32>>() is IBitmap<ColorBgra32> bitmapRef)
            {
                return bitmapRef;
            }
            else
            {
                // The ColorBgra memory is read as ColorBgra32 pixels through a pointer cast, so
                // both types are taken to share the same 32-bit layout.
                var scan0 = (ColorBgra32*)surface.Scan0;
                // The same 96 DPI value is passed for both the horizontal and the vertical
                // resolution.
                double dpi = 96;
                return new SharedBitmap<ColorBgra32>(surface, scan0, surface.Size(), surface.Stride, dpi, dpi);
            }
        }

        /// <summary>
        /// Null checking for Clear and Fill happens inside AsRegionPtr, which throws for a null
        /// surface before any pixels are touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Clear(this ISurface<ColorBgra> surface)
        {
            surface.AsRegionPtr().Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Fill(this ISurface<ColorBgra> surface, ColorBgra color)
        {
            surface.AsRegionPtr().Fill(color);
        }

        /// <summary>
        /// Validates the argument, then hands it by ref to the generic overload, which builds a
        /// RegionPtr and samples from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra GetBilinearSample(this ISurface<ColorBgra> surface, float x, float y)
        {
            Validate.IsNotNull(surface, nameof(surface));
            return GetBilinearSample(ref surface, x, y);
        }

        /// <summary>
        /// Builds the RegionPtr directly from Scan0, Width, Height and Stride instead of going
        /// through AsRegionPtr. The ColorBgra32 sample is then cast back to ColorBgra. For a struct
        /// surface type the constraint lets the call go through without boxing.
        /// </summary>
        internal static unsafe ColorBgra GetBilinearSample<TSurfaceBgra>(ref TSurfaceBgra surface, float x, float y)
            where TSurfaceBgra : ISurface<ColorBgra>
        {
            return (ColorBgra)new RegionPtr<ColorBgra32>(
                (ColorBgra32*)surface.Scan0,
                new SizeInt32(surface.Width, surface.Height),
                surface.Stride).GetBilinearSample(x, y);
        }

        /// <summary>
        /// Forwards to the public generic overload below with the interface type as the type
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra GetBilinearSampleClamped(this ISurface<ColorBgra> surface, float x, float y)
        {
            return GetBilinearSampleClamped(ref surface, x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe ColorBgra GetBilinearSampleClamped<TSurfaceBgra>(ref TSurfaceBgra surface, float x, float y)
            where TSurfaceBgra : ISurface<ColorBgra>
        {
            return (ColorBgra)new RegionPtr<ColorBgra32>(
                (ColorBgra32*)surface.Scan0,
                new SizeInt32(surface.Width, surface.Height),
                surface.Stride).GetBilinearSampleClamped(x, y);
        }

        /// <summary>
        /// Wrapped variant of the sampler: checks for null, then uses the generic overload, which
        /// calls RegionPtr's wrapped sampling.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ColorBgra GetBilinearSampleWrapped(this ISurface<ColorBgra> surface, float x, float y)
        {
            Validate.IsNotNull(surface, nameof(surface));
            return GetBilinearSampleWrapped(ref surface, x, y);
        }

        internal static unsafe ColorBgra GetBilinearSampleWrapped<TSurfaceBgra>(ref TSurfaceBgra surface, float x, float y)
            where TSurfaceBgra : ISurface<ColorBgra>
        {
            return (ColorBgra)new RegionPtr<ColorBgra32>(
                (ColorBgra32*)surface.Scan0,
                new SizeInt32(surface.Width, surface.Height),
                surface.Stride).GetBilinearSampleWrapped(x, y);
        }

        /// <summary>
        /// Because the Obsolete flag is true, any call to the members from here on is a compile
        /// error. Their bodies forward to the extension methods in SurfaceExtensions2 or to Fill.
        /// </summary>
        [Obsolete("Do not use this method", true)]
        public static ColorBgra GetPointUnchecked(ISurface<ColorBgra> surface, int x, int y)
        {
            return surface.GetPoint(x, y);
        }

        [Obsolete("Do not use this method", true)]
        public static ColorBgra GetPoint(ISurface<ColorBgra> surface, Point2Int32 pt)
        {
            // Calls the int overload just below, which reads the pixel through the bounds-checked
            // GetPointPointer.
            return GetPoint(surface, pt.x, pt.y);
        }

        [Obsolete("Do not use this method", true)]
        public static unsafe ColorBgra GetPoint(ISurface<ColorBgra> surface, int x, int y)
        {
            return *surface.GetPointPointer(x, y);
        }

        [Obsolete("Do not use this method", true)]
        public static bool SetPoint(ISurface<ColorBgra> surface, int x, int y, ColorBgra color)
        {
            return surface.SetPoint(x, y, color);
        }

        [Obsolete("Do not use this method", true)]
        public static void SetPointUnchecked(ISurface<ColorBgra> surface, int x, int y, ColorBgra color)
        {
            surface.SetPoint(x, y, color);
        }

        /// <summary>
        /// Clearing to a given color is the same operation as Fill, so the call simply forwards.
        /// </summary>
        [Obsolete("Use Fill() instead", true)]
        public static void Clear(ISurface<ColorBgra> surface, ColorBgra color)
        {
            surface.Fill(color);
        }
    }
}
