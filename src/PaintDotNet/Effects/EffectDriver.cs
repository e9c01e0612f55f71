/*
 * Picks the effect driver for an effect by asking which renderer interface the effect can provide,
 * then passes every argument to that driver unchanged.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    internal static class EffectDriver
    {
        public static IEffectDriver Create(
            IEffect effect,
            ILockedBitmap<ColorBgra32> dstBitmap,
            ILockedBitmap<ColorBgra32> srcBitmap,
            Result<IReadOnlyList<RectInt32>> lazyRenderScans,
            in RectInt32? renderScansClipRect,
            bool singleThreadedUntilUIIsInitialized)
        {
            // The classic renderer is checked first, so an effect offering both kinds is driven by
            // ClassicEffectDriver.
            if (effect.IsRendererAvailable<IClassicEffectRenderer>())
            {
                return new ClassicEffectDriver(
                    effect,
                    dstBitmap,
                    srcBitmap,
                    lazyRenderScans,
                    in renderScansClipRect,
                    singleThreadedUntilUIIsInitialized);
            }
            else if (effect.IsRendererAvailable<IBitmapEffectRenderer>())
            {
                return new BitmapEffectDriver(
                    effect,
                    dstBitmap,
                    srcBitmap,
                    lazyRenderScans,
                    in renderScansClipRect,
                    singleThreadedUntilUIIsInitialized);
            }
            else
            {
                // Reached when the effect offers neither renderer; callers get an
                // ArgumentException rather than a null driver.
                throw new ArgumentException("No compatible renderer available");
            }
        }
    }
}
