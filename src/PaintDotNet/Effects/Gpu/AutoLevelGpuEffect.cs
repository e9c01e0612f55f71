using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Levels set from the image itself (PdnAutoLevel): the histogram of the source layer inside
    /// the selection gives the black and white points (its 0.5th and 99.5th percentile colours)
    /// and the gamma (from its mean colour); PdnLevelsEffect applies them. No user settings.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class AutoLevelGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        protected override PropertyCollection OnCreatePropertyCollection()
        {
            return PropertyCollection.CreateEmpty();
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Straight alpha on both sides, matching PdnLevelsAlphaMode.Straight below; the
            // document's own colour space, in which the histogram is counted.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            PdnLevelsEffect levels = new PdnLevelsEffect(deviceContext);
            levels.Properties.Input.Set(Environment.SourceImage);
            levels.Properties.AlphaMode.SetValue(PdnLevelsAlphaMode.Straight);

            using (IEffectInputBitmap<ColorBgra32> source = Environment.GetSourceBitmapBgra32())
            using (HistogramEffect2.HistogramData histogram = CreateHistogram(source, Environment.Selection.RenderScans))
            {
                PdnAutoLevel.SetEffectProperties(levels, histogram);
            }

            return levels;
        }

        /// <summary>
        /// The 8-bit histogram of a bitmap's pixels inside some rects, one bin for each value of each
        /// channel (x red, y green, z blue, w alpha).
        /// </summary>
        private static unsafe HistogramEffect2.HistogramData CreateHistogram(IBitmapSource<ColorBgra32> source, IReadOnlyList<RectInt32> rects)
        {
            long[] r = new long[256], g = new long[256], b = new long[256], a = new long[256];

            foreach (RectInt32 rect in rects)
            {
                if (!rect.HasArea)
                {
                    continue;
                }

                ColorBgra32[] buffer = new ColorBgra32[rect.Width * rect.Height];
                fixed (ColorBgra32* pBuffer = buffer)
                {
                    RegionPtr<ColorBgra32> region = new RegionPtr<ColorBgra32>(pBuffer, rect.Size, rect.Width * sizeof(ColorBgra32));
                    source.CopyPixels(region, rect.Location);
                }

                foreach (ColorBgra32 color in buffer)
                {
                    ++r[color.R]; ++g[color.G]; ++b[color.B]; ++a[color.A];
                }
            }

            Vector4Int64[] bins = new Vector4Int64[256];
            for (int i = 0; i < 256; ++i)
            {
                bins[i] = new Vector4Int64(r[i], g[i], b[i], a[i]);
            }

            return new HistogramEffect2.HistogramData(bins);
        }
    }
}
