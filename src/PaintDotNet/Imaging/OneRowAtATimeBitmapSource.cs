/*
 * Forwards pixel copies to a source one row per call, whatever the height of the request. After
 * the rectangle and buffer are checked, each row is copied with a tightly packed stride, and the
 * caller's stride only advances the write pointer.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource
        : BitmapSourceBase,
          IBitmapSourceMetadataOnlyTransform
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource Source => source;

        protected override unsafe void OnCopyPixels(void* buffer, int bufferStride, uint bufferSize, RectInt32 srcRect)
        {
            BitmapUtil.ValidateCopyPixels(Size, srcRect);

            // Row bytes round up to whole bytes: a width of 10 at 24 bits per pixel gives (240 +
            // 7) / 8 = 30. The checked context turns overflow into an exception.
            uint srcStride = checked((uint)((((ulong)srcRect.Width * bitsPerPixel) + 0b0111) / 8));
            ArgumentOutOfRangeException.ThrowIfLessThan(bufferStride, checked((int)srcStride), nameof(bufferStride));

            nuint pixelBufferSize = BitmapUtil.GetBufferSize(srcRect.Width, srcRect.Height, bufferStride, bitsPerPixel);
            ArgumentOutOfRangeException.ThrowIfLessThan(bufferSize, pixelBufferSize, "(nuint)" + nameof(bufferSize));

            byte* pLine = (byte*)buffer;
            int srcY = srcRect.Top;

            for (int dstY = 0; dstY < srcRect.Height; ++dstY)
            {
                source.CopyPixels(
                    pLine,
                    (int)srcStride,
                    srcStride,
                    new RectInt32(srcRect.Left, srcY, srcRect.Width, 1));

                pLine += bufferStride;
                ++srcY;
            }
        }
    }
}
