using System;
using System.Numerics;

namespace PaintDotNet.Rendering;

/// <summary>
/// Provides extension methods for <see cref="IFunctionInterpolator"/>.
/// </summary>
public static partial class FunctionInterpolatorExtensions
{
    /// <summary>
    /// Generates a lookup table of sample values on the X range (<paramref name="minX"/>, <paramref name="maxX"/>).
    /// </summary>
    /// <typeparam name="TResult">The type to store the lookup table values in.</typeparam>
    /// <param name="interpolator">The target <see cref="IFunctionInterpolator"/> instance.</param>
    /// <param name="tableLength">The length of the returned array.</param>
    /// <param name="minX">The lower X-axis bound.</param>
    /// <param name="maxX">The upper X-axis bound.</param>
    /// <returns>An array of length <paramref name="tableLength"/> containing the function output values.</returns>
    public static TResult[] CreateLookupTable<TResult>(
        this IFunctionInterpolator interpolator,
        int tableLength,
        double minX = 0.0,
        double maxX = 1.0)
        where TResult : INumber<TResult>
    {
        // The span overload does the sampling; this only allocates the array it fills. A negative
        // tableLength throws OverflowException from the allocation.
        var lookupTable = new TResult[tableLength];
        interpolator.CreateLookupTable<TResult>((Span<TResult>)lookupTable, minX, maxX);
        return lookupTable;
    }
}
