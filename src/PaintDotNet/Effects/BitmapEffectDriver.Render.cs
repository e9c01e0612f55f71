/*
 * Drives a bitmap effect renderer over a list of rects, handing it a slice of the destination's
 * pixel memory for each one.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Effects
{
    partial class BitmapEffectDriver
    {
        /// <summary>
        /// The renderer writes each rect straight into the destination bitmap's memory, as 32-bit
        /// BGRA.
        /// </summary>
        protected override unsafe void OnRendererRender(IBitmapEffectRenderer renderer, ILockedBitmap<ColorBgra32> dstBitmap, ReadOnlySpan<RectInt32> renderRects)
        {
            RegionPtr<ColorBgra32> dst = dstBitmap.AsRegionPtr();
            PixelFormat pixelFormat = PixelFormats.Bgra32;

            foreach (RectInt32 rect in renderRects)
            {
                // Cancellation is checked only between rects, so a rect already started still
                // finishes and the rects after it stay unrendered.
                if (renderer.IsCancelRequested)
                {
                    return;
                }

                // The slice's pointer starts at the rect's corner, and its stride is the bitmap's
                // own.
                RegionPtr<ColorBgra32> dstRect = dst.Slice(rect);
                renderer.Render(dstRect.Ptr, dstRect.Stride, dstRect.BufferSize, in pixelFormat, rect);
            }
        }
    }
}
