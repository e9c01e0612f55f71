using System;
using System.Numerics;

namespace PaintDotNet.Rendering;

public static partial class FunctionInterpolatorExtensions
{
    /// <summary>
    /// Fills <paramref name="lookupTable"/> with samples spread evenly over the X range
    /// (<paramref name="minX"/>, <paramref name="maxX"/>), both ends included; each sample is
    /// converted to <typeparamref name="TResult"/> with saturation.
    /// </summary>
    public static void CreateLookupTable<TResult>(
        this IFunctionInterpolator interpolator,
        Span<TResult> lookupTable,
        double minX = 0.0,
        double maxX = 1.0)
        where TResult : INumber<TResult>
    {
        int length = lookupTable.Length;
        double step = length > 1 ? (maxX - minX) / (length - 1) : 0.0;

        for (int i = 0; i < length; ++i)
        {
            double x = (i == length - 1 && length > 1) ? maxX : minX + (i * step);
            lookupTable[i] = TResult.CreateSaturating(interpolator.Sample(x));
        }
    }
}
