using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;

namespace PaintDotNet
{
    /// <summary>
    /// The members of <see cref="Surface"/> that its indexers and bitmap proxy call and that
    /// Surface.cs does not hold.
    /// </summary>
    public sealed unsafe partial class Surface
    {
        /// <summary>
        /// A reference to the pixel at (x, y), checked against the bounds.
        /// </summary>
        public ref ColorBgra GetPointReference(int x, int y)
        {
            VerifyPointValue(x, y);
            return ref GetPointReferenceUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ref ColorBgra GetPointReferenceUnchecked(int x, int y)
        {
            return ref *GetPointPointerUnchecked(x, y);
        }

        /// <summary>
        /// Fills the surface with the transparency checkerboard: squares of 8 by 8 pixels, white
        /// and light gray, opaque. The offset moves the pattern, so that surfaces that are parts
        /// of a larger image line up into one pattern.
        /// </summary>
        public void ClearWithCheckerboardPattern(int offsetX, int offsetY)
        {
            VerifyNotDisposed();

            ColorBgra light = ColorBgra.FromBgra(0xff, 0xff, 0xff, 0xff);
            ColorBgra dark = ColorBgra.FromBgra(0xbf, 0xbf, 0xbf, 0xff);

            for (int y = 0; y < Height; ++y)
            {
                ColorBgra* row = GetRowPointerUnchecked(y);
                int yParity = ((y + offsetY) >> 3) & 1;

                for (int x = 0; x < Width; ++x)
                {
                    row[x] = ((((x + offsetX) >> 3) & 1) ^ yParity) == 0 ? light : dark;
                }
            }
        }

        /// <summary>
        /// Copies the pixels of a GDI+ bitmap of this surface's size (converted to 32-bit BGRA with
        /// straight alpha); optionally then repairs the alpha of bitmaps whose alpha channel is all
        /// zero while their colour is not.
        /// </summary>
        private void CopyFromGdipBitmap(Bitmap bitmap, bool detectDishonestAlpha)
        {
            VerifyNotDisposed();

            if (bitmap.Width != Width || bitmap.Height != Height)
            {
                throw new ArgumentException($"the bitmap is {bitmap.Width}x{bitmap.Height}, the surface {Width}x{Height}", nameof(bitmap));
            }

            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(
                new Rectangle(0, 0, Width, Height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            try
            {
                for (int y = 0; y < Height; ++y)
                {
                    ColorBgra* src = (ColorBgra*)((byte*)bitmapData.Scan0 + ((long)y * bitmapData.Stride));
                    new ReadOnlySpan<ColorBgra>(src, Width).CopyTo(new Span<ColorBgra>(GetRowPointerUnchecked(y), Width));
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            if (detectDishonestAlpha)
            {
                DetectAndFixDishonestAlpha();
            }
        }

        private sealed partial class SurfaceBitmapProxy
        {
            /// <summary>
            /// Locks the pixels of <paramref name="rect"/>: the lock reads and writes the
            /// surface's memory, which it keeps alive.
            /// </summary>
            public IBitmapLock<ColorBgra32> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
            {
                VerifyNotDisposed();
                return CreateShared(InnerRef.Bounds).Lock(rect, lockOptions);
            }

            /// <summary>
            /// A bitmap over the pixels of <paramref name="rect"/>, sharing the surface's memory.
            /// </summary>
            public IBitmap<ColorBgra32> CreateWindow(RectInt32 rect)
            {
                VerifyNotDisposed();
                return CreateShared(rect);
            }

            private IBitmap<ColorBgra32> CreateShared(RectInt32 rect)
            {
                Surface surface = InnerRef;

                if (RectInt32.Intersect(surface.Bounds, rect) != rect)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(rect), $"{rect} is not inside the surface's bounds {surface.Bounds}");
                }

                return new SharedBitmap<ColorBgra32>(
                    surface,
                    (ColorBgra32*)surface.GetPointPointerUnchecked(rect.X, rect.Y),
                    rect.Size,
                    surface.Stride,
                    96.0,
                    96.0);
            }
        }
    }
}
