/*
 * Read-only view of a computed histogram: per-channel bins with their sum and maximum, the mean
 * color, and lookups by bin or percentile.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    public interface IHistogramData
        : IObjectRef,
          IInternalImpl
    {
        IReadOnlyList<Vector4Int64> Bins { get; }
        Vector4Int64 SumBinValues { get; }
        Vector4Int64 MaxBinValue { get; }
        ColorRgba128Float MeanColor { get; }

        float GetBinIntensity(int bin);
        ColorRgba128Float GetPercentileColor(float p);
    }
}
