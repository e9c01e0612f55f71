using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Functional;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects
{
    partial class EffectDriver<TEffectRenderer>
    {
        /// <summary>
        /// Takes its own references to the effect and both bitmaps, and creates and initializes the
        /// effect's renderer. lazyRenderScans gives all the scans to render; with a schedule, only
        /// those inside renderScansClipRect are rendered. When singleThreadedUntilUIIsInitialized is
        /// set, each tile is waited for until NotifyUIIsInitialized is called.
        /// </summary>
        protected EffectDriver(
            IEffect effect,
            ILockedBitmap<ColorBgra32> dstBitmap,
            ILockedBitmap<ColorBgra32> srcBitmap,
            Result<IReadOnlyList<RectInt32>> lazyRenderScans,
            in RectInt32? renderScansClipRect,
            bool singleThreadedUntilUIIsInitialized)
        {
            this.effect = effect.CreateRef<IEffect>();
            this.dstBitmap = dstBitmap.CreateRef<ILockedBitmap<ColorBgra32>>();
            this.srcBitmap = srcBitmap.CreateRef<ILockedBitmap<ColorBgra32>>();
            this.isUIInitialized = !singleThreadedUntilUIIsInitialized;
            this.exceptions = new SynchronizedList<Exception>();

            this.effectRenderer = this.effect.CreateRenderer<TEffectRenderer>();
            OnRendererInitialize(this.effectRenderer);
            this.effectRenderInfo = OnRendererGetRenderInfo(this.effectRenderer);

            this.lazyAllRenderScans = lazyRenderScans;
            RectInt32? clipRect = renderScansClipRect;
            ILockedBitmap<ColorBgra32> dstBitmapRef = this.dstBitmap;
            this.lazyRenderScans = LazyResult.New(() => GetRenderScansLazy(dstBitmapRef, lazyRenderScans, clipRect));
            this.lazyClipMaskSource = LazyResult.New(GetClipMaskSourceLazy);
            this.lazyTileRegions = LazyResult.New(GetTileRegionsLazy);
        }

        /// <summary>
        /// Renders the tile's rects into the destination, then, where a clip mask applies, keeps
        /// the effect's output only as far as the mask covers: pixels outside it return to the
        /// source, and partly covered ones blend the two by the mask's coverage.
        /// </summary>
        private unsafe void RenderWithClipMask(PooledNativeList<RectInt32> tileRegion, Result<IBitmapSource<ColorAlpha8>> lazyClipMaskSource)
        {
            OnRendererRender(this.effectRenderer, this.dstBitmap, tileRegion.AsSpan());

            if (this.effectRenderer.IsCancelRequested)
            {
                return;
            }

            IBitmapSource<ColorAlpha8> clipMaskSource = lazyClipMaskSource.Value;
            if (clipMaskSource is null)
            {
                return;
            }

            RegionPtr<ColorBgra32> dst = this.dstBitmap.AsRegionPtr();
            RegionPtr<ColorBgra32> src = this.srcBitmap.AsRegionPtr();

            foreach (RectInt32 rect in tileRegion.AsSpan())
            {
                if (!rect.HasArea)
                {
                    continue;
                }

                byte[] maskBuffer = new byte[rect.Width * rect.Height];
                fixed (byte* pMask = maskBuffer)
                {
                    RegionPtr<ColorAlpha8> mask = new RegionPtr<ColorAlpha8>((ColorAlpha8*)pMask, rect.Size, rect.Width);
                    clipMaskSource.CopyPixels(mask, rect.Location);

                    RegionPtr<ColorBgra32> dstRect = dst.Slice(rect);
                    RegionPtr<ColorBgra32> srcRect = src.Slice(rect);

                    for (int y = 0; y < rect.Height; ++y)
                    {
                        for (int x = 0; x < rect.Width; ++x)
                        {
                            byte coverage = mask[x, y].A;

                            if (coverage == 255)
                            {
                                continue;
                            }
                            else if (coverage == 0)
                            {
                                dstRect[x, y] = srcRect[x, y];
                            }
                            else
                            {
                                dstRect[x, y] = ColorBgra32.Blend(srcRect[x, y], dstRect[x, y], coverage);
                            }
                        }
                    }
                }
            }
        }
    }
}
