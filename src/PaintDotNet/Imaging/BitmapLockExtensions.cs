using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Provides helper methods for <see cref="IBitmapLock"/>.
    /// </summary>
    public static class BitmapLockExtensions
    {
        internal static unsafe RegionPtr<byte> AsRegionPtr(this IBitmapLock bitmapLock)
        {
            PixelFormat format = bitmapLock.PixelFormat;
            int bitsPerPixel = format.GetBitsPerPixel();

            // Pixels must fill whole bytes. Example: 32 bits passes and gives 4 bytes per pixel,
            // while 1-bit or 4-bit formats throw.
            if ((bitsPerPixel & 0b111) != 0)
            {
                throw new UnsupportedPixelFormatException(format.GetName());
            }

            int bytesPerPixel = bitsPerPixel >> 3;
            SizeInt32 bitmapLockSize = bitmapLock.Size;
            // The row width is given in bytes, not pixels, so a 10-pixel row at 4 bytes is 40.
            // checked throws on overflow instead of wrapping.
            int bufferRowWidthInBytes = checked(bitmapLockSize.Width * bytesPerPixel);

            // The stride is taken from the lock as is, since rows may be padded past their width.
            return new RegionPtr<byte>(
                bitmapLock,
                (byte*)bitmapLock.Buffer,
                new SizeInt32(
                    bufferRowWidthInBytes,
                    bitmapLockSize.Height),
                bitmapLock.BufferStride);
        }

        /// <summary>
        /// Returns a <see cref="RegionPtr{TPixel}"/> that represents the locked region.
        /// </summary>
        /// <typeparam name="TPixel">The pixel type.</typeparam>
        /// <param name="bitmapLock">The bitmap lock to convert.</param>
        /// <returns>A <see cref="RegionPtr{TPixel}"/> representing the locked region.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe RegionPtr<TPixel> AsRegionPtr<TPixel>(this IBitmapLock<TPixel> bitmapLock)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(bitmapLock);

            return new RegionPtr<TPixel>(
                bitmapLock,
                bitmapLock.Buffer,
                bitmapLock.Size,
                bitmapLock.BufferStride);
        }

        internal static unsafe IBitmap CreateSharedBitmap(this IBitmapLock bitmapLock)
        {
            // The new bitmap keeps its own reference to the lock, so the buffer stays valid until
            // that bitmap is disposed.
            return SharedBitmap.Create(
                RefHandle.Create(bitmapLock.CreateRef(), true),
                bitmapLock.Buffer,
                bitmapLock.Size,
                bitmapLock.BufferStride,
                bitmapLock.PixelFormat,
                96.0,
                96.0);
        }

        /// <summary>
        /// Creates a bitmap that is shared with the <see cref="IBitmapLock{TPixel}"/>.
        /// This is needed because it's invalid to call one of the <see cref="IBitmap.CreateSharedBitmap()"/> methods
        /// on an object that implements <see cref="IBitmapLock"/>.
        /// </summary>
        public static IBitmap<TPixel> CreateSharedBitmap<TPixel>(this IBitmapLock<TPixel> bitmapLock)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The shared bitmap does not take a reference to the lock here, so the lock must
            // outlive the bitmap that is returned.
            return new SharedBitmap<TPixel>(bitmapLock.AsRegionPtr(), 96.0, 96.0);
        }
    }
}
