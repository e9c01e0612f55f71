/*
 * Adapts renderers that implement IBitmapEffectRenderer to the generic effect driver. The base
 * driver calls these overrides to initialize the renderer, read its render info and hand it the
 * effect token.
 */
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Driver for renderers that implement IBitmapEffectRenderer and write straight into the
    /// destination bitmap.
    /// </summary>
    internal sealed partial class BitmapEffectDriver
        : EffectDriver<IBitmapEffectRenderer>
    {
        /// <summary>
        /// Adds no state of its own and passes every argument unchanged to the base driver.
        /// </summary>
        public BitmapEffectDriver(
            IEffect effect,
            ILockedBitmap<ColorBgra32> dstBitmap,
            ILockedBitmap<ColorBgra32> srcBitmap,
            Result<IReadOnlyList<RectInt32>> lazyRenderScans,
            in RectInt32? renderScansClipRect,
            bool singleThreadedUntilUIIsInitialized)
            : base(
                effect,
                dstBitmap,
                srcBitmap,
                lazyRenderScans,
                renderScansClipRect,
                singleThreadedUntilUIIsInitialized)
        {
        }

        protected override void OnRendererInitialize(IBitmapEffectRenderer renderer)
        {
            // A fresh, empty init info is passed on every initialization.
            var bitmapEffectInitInfo = new BitmapEffectInitializeInfo();
            renderer.Initialize(bitmapEffectInitInfo);
        }

        protected override IReadOnlyBitmapEffectRenderInfo OnRendererGetRenderInfo(IBitmapEffectRenderer renderer)
        {
            return renderer.RenderInfo;
        }

        protected override void OnRendererSetToken(IBitmapEffectRenderer renderer, EffectConfigToken token)
        {
            // The base render thread calls this before queuing any tile, passing its cloned
            // snapshot of the token. That snapshot is null when no token was given or cloning
            // failed.
            renderer.SetToken(token);
        }
    }
}
