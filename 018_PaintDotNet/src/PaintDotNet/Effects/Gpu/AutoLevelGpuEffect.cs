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
            using (HistogramData histogram = HistogramData.Create(source, Environment.Selection.RenderScans))
            {
                PdnAutoLevel.SetEffectProperties(levels, histogram);
            }

            return levels;
        }

        /// <summary>
        /// The 8-bit histogram of a bitmap's pixels inside some rects, one bin for each value of each
        /// channel (x red, y green, z blue, w alpha).
        /// </summary>
        private sealed class HistogramData
            : RefTrackedObject,
              IHistogramData
        {
            private readonly Vector4Int64[] bins;

            private HistogramData(Vector4Int64[] bins)
            {
                this.bins = bins;
                long r = 0, g = 0, b = 0, a = 0;
                long maxR = 0, maxG = 0, maxB = 0, maxA = 0;
                double meanR = 0, meanG = 0, meanB = 0, meanA = 0;

                for (int i = 0; i < bins.Length; ++i)
                {
                    Vector4Int64 bin = bins[i];
                    r += bin.X; g += bin.Y; b += bin.Z; a += bin.W;
                    maxR = Math.Max(maxR, bin.X); maxG = Math.Max(maxG, bin.Y); maxB = Math.Max(maxB, bin.Z); maxA = Math.Max(maxA, bin.W);
                    float intensity = GetBinIntensity(i);
                    meanR += bin.X * intensity; meanG += bin.Y * intensity; meanB += bin.Z * intensity; meanA += bin.W * intensity;
                }

                this.SumBinValues = new Vector4Int64(r, g, b, a);
                this.MaxBinValue = new Vector4Int64(maxR, maxG, maxB, maxA);
                this.MeanColor = new ColorRgba128Float(
                    r == 0 ? 0 : (float)(meanR / r),
                    g == 0 ? 0 : (float)(meanG / g),
                    b == 0 ? 0 : (float)(meanB / b),
                    a == 0 ? 0 : (float)(meanA / a));
                GC.SuppressFinalize(this);
            }

            public static unsafe HistogramData Create(IBitmapSource<ColorBgra32> source, IReadOnlyList<RectInt32> rects)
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

                return new HistogramData(bins);
            }

            public IReadOnlyList<Vector4Int64> Bins => this.bins;

            public Vector4Int64 SumBinValues { get; }

            public Vector4Int64 MaxBinValue { get; }

            public ColorRgba128Float MeanColor { get; }

            public float GetBinIntensity(int bin) => bin / (float)(this.bins.Length - 1);

            /// <summary>
            /// For each channel, the intensity of the first bin at which the count so far reaches
            /// the fraction p of all counted pixels.
            /// </summary>
            public ColorRgba128Float GetPercentileColor(float p)
            {
                return new ColorRgba128Float(
                    GetPercentile(p, this.SumBinValues.X, bin => bin.X),
                    GetPercentile(p, this.SumBinValues.Y, bin => bin.Y),
                    GetPercentile(p, this.SumBinValues.Z, bin => bin.Z),
                    GetPercentile(p, this.SumBinValues.W, bin => bin.W));
            }

            private float GetPercentile(float p, long total, Func<Vector4Int64, long> channel)
            {
                double target = p * (double)total;
                long sum = 0;

                for (int i = 0; i < this.bins.Length; ++i)
                {
                    sum += channel(this.bins[i]);
                    if (sum > 0 && sum >= target)
                    {
                        return GetBinIntensity(i);
                    }
                }

                return 1.0f;
            }

            void IInternalImpl.InternalImplementationOnly()
            {
            }
        }
    }
}
