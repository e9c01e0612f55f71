using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using Bitmap = System.Drawing.Bitmap;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

#nullable enable

namespace PaintDotNet.Drawing
{
    /// <summary>
    /// Extension methods for converting <see cref="ISurface{TPixel}" /> to/from various BGRA surface types.
    /// </summary>
    /// <remarks>
    /// This class has overloads for <see cref="ColorBgra"/>, <see cref="ColorBgra32"/>, and <see cref="ColorPbgra32"/>.
    /// Use the overload that matches the type you are working with. <see cref="ColorPbgra32"/> uses premultiplied
    /// alpha and will use <see cref="PixelFormat.Format32bppPArgb"/> for GDI+ interop.
    /// <see cref="ColorBgra"/> and <see cref="ColorBgra32"/> both use straight alpha and will
    /// use <see cref="PixelFormat.Format32bppArgb"/> for GDI+ interop.
    /// </remarks>
    public static class SurfaceBgraExtensions
    {
        #region ISurface<ColorBgra>

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use P-ARGB (premultiplied alpha), this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as non-premultiplied. Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra> surface)
        {
            Validate.IsNotNull(surface);
            // Default for ColorBgra is Straight, so GDI+ reads the bytes as non-premultiplied.
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), BitmapAlphaMode.Straight);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="alpha">The alpha channel of the surface is correct and needs no correction.</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use P-ARGB (premultiplied alpha), this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as non-premultiplied. Use with
        /// caution.
        /// </remarks>
        [Obsolete("Use the overload that takes a BitmapAlphaMode", true)]
        public static unsafe Bitmap CreateAliasedGdipBitmap(ISurface<ColorBgra> surface, bool alpha)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), alpha);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra> surface, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), alphaMode);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="bounds">The portion of the surface to wrap with the Bitmap.</param>
        /// <param name="alpha">The alpha channel of the surface is correct and needs no correction.</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use P-ARGB (premultiplied alpha), this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as non-premultiplied. Use with
        /// caution.
        /// </remarks>
        [Obsolete("Use the overload that takes a BitmapAlphaMode", true)]
        public static unsafe Bitmap CreateAliasedGdipBitmap(ISurface<ColorBgra> surface, RectInt32 bounds, bool alpha)
        {
            // true maps to Straight and false to Ignore, never to Premultiplied.
            return CreateAliasedGdipBitmap(surface, bounds, alpha ? BitmapAlphaMode.Straight : BitmapAlphaMode.Ignore);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="bounds">The portion of the surface to wrap with the Bitmap.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra> surface, RectInt32 bounds, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmapBgra32(surface, bounds, alphaMode);
        }

        #endregion ISurface<ColorBgra>

        #region ISurface<ColorBgra32>
        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use P-ARGB (premultiplied alpha), this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as non-premultiplied. Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra32> surface)
        {
            Validate.IsNotNull(surface);
            // Same default as the ColorBgra overload: Straight alpha.
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), BitmapAlphaMode.Straight);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra32> surface, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), alphaMode);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="bounds">The portion of the surface to wrap with the Bitmap.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorBgra32> surface, RectInt32 bounds, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmapBgra32(surface, bounds, alphaMode);
        }
        #endregion ISurface<ColorBgra32>

        #region ISurface<ColorPbgra32>
        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorPbgra32> surface)
        {
            Validate.IsNotNull(surface);
            // ColorPbgra32 defaults to Premultiplied, matching its pixel layout, so GDI+ does not
            // reinterpret the components.
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), BitmapAlphaMode.Premultiplied);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorPbgra32> surface, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmap(surface, surface.Bounds(), alphaMode);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that aliases the memory used by the surface
        /// without performing a premultiplied -> un-premultiplied or vice-versa conversion.
        /// </summary>
        /// <param name="surface">The surface to wrap in a Bitmap object.</param>
        /// <param name="bounds">The portion of the surface to wrap with the Bitmap.</param>
        /// <param name="alphaMode">The alpha channel mode to use. Use <see cref="BitmapAlphaMode.Premultiplied"/> for premultiplied (for ISurface, typically),
        /// and <see cref="BitmapAlphaMode.Straight"/> for straight/unassociated alpha (for GDI Bitmap, typically).</param>
        /// <returns>A new Bitmap that wraps the surface.</returns>
        /// <remarks>
        /// Because ISurface objects use premultiplied alpha, this Bitmap actually contains
        /// premultiplied pixel components even though it will be treated as straight (un-premultiplied). Use with
        /// caution.
        /// </remarks>
        public static unsafe Bitmap CreateAliasedGdipBitmap(this ISurface<ColorPbgra32> surface, RectInt32 bounds, BitmapAlphaMode alphaMode)
        {
            Validate.IsNotNull(surface);
            return CreateAliasedGdipBitmapBgra32(surface, bounds, alphaMode);
        }
        #endregion ISurface<ColorPbgra32>

        /// <summary>
        /// Common path for all three pixel types; only the byte size of TPixel is checked, so the
        /// alpha meaning comes solely from alphaMode.
        /// </summary>
        private static unsafe Bitmap CreateAliasedGdipBitmapBgra32<TPixel>(this ISurface<TPixel> surface, RectInt32 bounds, BitmapAlphaMode alphaMode) where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(surface);

            // GDI+ is given the surface stride and a 32-bit format, so any pixel that is not 4
            // bytes would misalign every row.
            if (sizeof(TPixel) != sizeof(ColorBgra32))
            {
                throw new UnsupportedPixelFormatException("The surface's pixel format must be 4-bytes per pixel");
            }

            // The Bitmap points straight into surface memory, so a disposed surface would hand
            // GDI+ a freed pointer.
            surface.VerifyNotDisposed();

            // An empty width or height cannot make a Bitmap, so it is rejected here rather than by
            // the Bitmap constructor.
            if (!bounds.HasArea)
            {
                throw new ArgumentOutOfRangeException(nameof(bounds), "bounds has no area");
            }

            // bounds must lie fully inside the surface; partial overlap fails too. On a 100x100
            // surface, (90,0,20,10) intersects to (90,0,10,10), which differs, so it throws.
            if (RectInt32.Intersect(surface.Bounds(), bounds) != bounds)
            {
                throw new ArgumentOutOfRangeException(nameof(bounds), $"{nameof(bounds)} ({bounds}) is out of bounds {surface.Bounds()}");
            }

            // Ignore and any other value map to Format32bppRgb, where GDI+ disregards the fourth
            // byte and treats pixels as opaque.
            PixelFormat pixelFormat = alphaMode switch
            {
                BitmapAlphaMode.Premultiplied => PixelFormat.Format32bppPArgb,
                BitmapAlphaMode.Straight => PixelFormat.Format32bppArgb,
                _ => PixelFormat.Format32bppRgb,
            };

            // The Bitmap shares surface memory at the top-left of bounds with the full surface
            // stride, so it must be disposed before the surface. For bounds (10,5,...) the first
            // pixel is row 5, column 10.
            return new(bounds.Width, bounds.Height, surface.Stride, pixelFormat, (nint)surface.GetPointPointer(bounds.X, bounds.Y));
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorBgra> surface)
        {
            // The copy defaults to straight ARGB; another format makes GDI+ convert during the
            // draw.
            return ToGdipBitmap(surface, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <param name="pixelFormat">The pixel format to use to create the Bitmap.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorBgra> surface, PixelFormat pixelFormat)
        {
            Validate.IsNotNull(surface);

            // The copy owns its pixels, so it stays valid after the surface is disposed; the
            // caller must dispose it.
            Bitmap bitmap = new Bitmap(surface.Width, surface.Height, pixelFormat);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The temporary alias is disposed inside the using before return, so no returned
                // object points into surface memory.
                using (Bitmap alias = surface.CreateAliasedGdipBitmap(BitmapAlphaMode.Straight))
                {
                    // SourceCopy writes source pixels as they are instead of blending them over
                    // the new bitmap's transparent background, which would change partly
                    // transparent pixels.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    var dstRect = new Rectangle(0, 0, surface.Width, surface.Height);
                    // Identical source and destination rectangles with GraphicsUnit.Pixel give a
                    // 1:1 copy with no scaling or resampling.
                    g.DrawImage(alias, dstRect, dstRect, GraphicsUnit.Pixel);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorBgra32> surface)
        {
            // Same as the ColorBgra copy: defaults to Format32bppArgb and reads through a Straight
            // alias.
            return ToGdipBitmap(surface, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <param name="pixelFormat">The pixel format to use to create the Bitmap.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorBgra32> surface, PixelFormat pixelFormat)
        {
            Validate.IsNotNull(surface);

            Bitmap bitmap = new Bitmap(surface.Width, surface.Height, pixelFormat);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                using (Bitmap alias = surface.CreateAliasedGdipBitmap(BitmapAlphaMode.Straight))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    var dstRect = new Rectangle(0, 0, surface.Width, surface.Height);
                    g.DrawImage(alias, dstRect, dstRect, GraphicsUnit.Pixel);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorPbgra32> surface)
        {
            // Premultiplied source defaults to a premultiplied target so the draw keeps the pixel
            // values.
            return ToGdipBitmap(surface, PixelFormat.Format32bppPArgb);
        }

        /// <summary>
        /// Surfaces use premultiplied alpha, while GDI+ Bitmaps use un-premultiplied alpha, at least
        /// for ARGB. This method will create a Bitmap that doesn't alias the surface - it stands alone.
        /// </summary>
        /// <param name="surface">The surface to create a Bitmap from.</param>
        /// <param name="pixelFormat">The pixel format to use to create the Bitmap.</param>
        /// <returns>A new Bitmap that contains a copy of the surface's pixel data.</returns>
        public static unsafe Bitmap ToGdipBitmap(this ISurface<ColorPbgra32> surface, PixelFormat pixelFormat)
        {
            Validate.IsNotNull(surface);

            Bitmap bitmap = new Bitmap(surface.Width, surface.Height, pixelFormat);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The alias is tagged Premultiplied so GDI+ reads the components correctly; with a
                // straight target format it un-premultiplies them as it draws.
                using (Bitmap alias = surface.CreateAliasedGdipBitmap(BitmapAlphaMode.Premultiplied))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    var dstRect = new Rectangle(0, 0, surface.Width, surface.Height);
                    g.DrawImage(alias, dstRect, dstRect, GraphicsUnit.Pixel);
                }
            }

            return bitmap;
        }
    }
}
