using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Holds <see cref="HistogramData"/>, the histogram that Auto Level counts on the CPU.
/// </summary>
internal static class HistogramEffect2
{
    /// <summary>
    /// The counts of each bin for each channel (x red, y green, z blue, w alpha); bin i stands for
    /// the intensity i / (bin count - 1).
    /// </summary>
    internal sealed class HistogramData
        : RefTrackedObject,
          IHistogramData
    {
        private readonly Vector4Int64[] bins;

        public HistogramData(Vector4Int64[] bins)
        {
            this.bins = bins;

            long sumR = 0, sumG = 0, sumB = 0, sumA = 0;
            long maxR = 0, maxG = 0, maxB = 0, maxA = 0;
            double meanR = 0, meanG = 0, meanB = 0, meanA = 0;
            for (int i = 0; i < bins.Length; ++i)
            {
                Vector4Int64 bin = bins[i];
                sumR += bin.X; sumG += bin.Y; sumB += bin.Z; sumA += bin.W;
                maxR = Math.Max(maxR, bin.X); maxG = Math.Max(maxG, bin.Y); maxB = Math.Max(maxB, bin.Z); maxA = Math.Max(maxA, bin.W);
                double intensity = GetBinIntensity(i);
                meanR += bin.X * intensity; meanG += bin.Y * intensity; meanB += bin.Z * intensity; meanA += bin.W * intensity;
            }

            this.SumBinValues = new Vector4Int64(sumR, sumG, sumB, sumA);
            this.MaxBinValue = new Vector4Int64(maxR, maxG, maxB, maxA);
            this.MeanColor = new ColorRgba128Float(
                sumR == 0 ? 0 : (float)(meanR / sumR),
                sumG == 0 ? 0 : (float)(meanG / sumG),
                sumB == 0 ? 0 : (float)(meanB / sumB),
                sumA == 0 ? 0 : (float)(meanA / sumA));
        }

        public IReadOnlyList<Vector4Int64> Bins => this.bins;

        public Vector4Int64 SumBinValues { get; }

        public Vector4Int64 MaxBinValue { get; }

        public ColorRgba128Float MeanColor { get; }

        public float GetBinIntensity(int bin) => bin / (float)(this.bins.Length - 1);

        /// <summary>
        /// For each channel, the intensity of the first bin at which the count so far reaches the
        /// fraction p of all counted pixels.
        /// </summary>
        public ColorRgba128Float GetPercentileColor(float p)
        {
            return new ColorRgba128Float(
                GetPercentile(p, this.SumBinValues.X, static bin => bin.X),
                GetPercentile(p, this.SumBinValues.Y, static bin => bin.Y),
                GetPercentile(p, this.SumBinValues.Z, static bin => bin.Z),
                GetPercentile(p, this.SumBinValues.W, static bin => bin.W));
        }

        private float GetPercentile(float p, long sum, Func<Vector4Int64, long> channel)
        {
            double target = Math.Clamp(p, 0.0f, 1.0f) * (double)sum;
            long count = 0;
            for (int i = 0; i < this.bins.Length; ++i)
            {
                count += channel(this.bins[i]);
                if (count > 0 && count >= target)
                {
                    return GetBinIntensity(i);
                }
            }

            return 1.0f;
        }
    }
}
