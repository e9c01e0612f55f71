/*
 * Drives classic effect renderers, which draw into a Surface wrapped in RenderArgs rather than
 * into the locked destination bitmap. The constructor either wraps the destination's innermost
 * Surface or allocates a same-sized scratch Surface that this driver owns. The token reaches the
 * renderer together with those RenderArgs. After each batch of rects is rendered, pixels from a
 * scratch surface are copied back into the destination bitmap, and cancellation is checked before
 * rendering, after it and between copied rects.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Indexing;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// Manages an effect rendering session.
    /// </summary>
    internal sealed class ClassicEffectDriver
        : EffectDriver<IClassicEffectRenderer>
    {
        /// <summary>
        /// Non-null only when the constructor allocated a scratch surface; that marks both what
        /// Dispose must free and that rendered pixels need copying back.
        /// </summary>
        private Surface dstSurface;
        private RenderArgs dstArgs;

        public ClassicEffectDriver(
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
            // This local shadows the field, so when the destination is backed by a Surface the
            // field stays null and nothing is owned or copied later.
            var dstSurface = dstBitmap.GetInnermostRef() as Surface;

            if (dstSurface is not null)
            {
                dstArgs = new RenderArgs(dstSurface);
            }
            else
            {
                this.dstSurface = new Surface(dstBitmap.Size);
                this.dstArgs = new RenderArgs(this.dstSurface);
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.dstSurface, disposing);
            this.dstArgs = null;

            base.Dispose(disposing);
        }

        protected override void OnRendererInitialize(IClassicEffectRenderer renderer)
        {
        }

        protected override IReadOnlyBitmapEffectRenderInfo OnRendererGetRenderInfo(IClassicEffectRenderer renderer)
        {
            return renderer.RenderInfo;
        }

        protected override void OnRendererSetToken(IClassicEffectRenderer renderer, EffectConfigToken token)
        {
            // The renderer receives the RenderArgs chosen in the constructor, so it writes either
            // straight into the destination's Surface or into the scratch surface.
            renderer.SetRenderInfo(token, this.dstArgs);
        }

        protected override void OnRendererRender(IClassicEffectRenderer renderer, ILockedBitmap<ColorBgra32> dstBitmap, ReadOnlySpan<RectInt32> renderRects)
        {
            if (renderer.IsCancelRequested)
            {
                return;
            }

            renderer.Render(renderRects);

            if (renderer.IsCancelRequested)
            {
                return;
            }

            // If the renderer is using a Surface for dstBitmap, we don't need to do any copying
            if (dstSurface is not null)
            {
                // Each rect is sliced at the same coordinates from the scratch surface and from
                // the destination, then copied.
                RegionPtr<ColorBgra32> source = dstSurface.AsRegionPtr().Cast<ColorBgra32>();
                RegionPtr<ColorBgra32> dest = dstBitmap.AsRegionPtr();

                foreach (var rect in renderRects)
                {
                    source.Slice(rect).CopyTo(dest.Slice(rect));

                    if (renderer.IsCancelRequested)
                    {
                        return;
                    }
                }
            }
        }
    }
}
