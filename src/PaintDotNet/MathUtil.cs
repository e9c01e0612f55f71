using System;
using System.Numerics;

namespace PaintDotNet;

/// <summary>
/// Small numeric helpers.
/// </summary>
public static class MathUtil
{
    /// <summary>The smallest of the values (NaN propagates as with <see cref="Math.Min(double, double)"/>).</summary>
    public static T Min<T>(T first, params ReadOnlySpan<T> rest)
        where T : INumber<T>
    {
        T min = first;
        foreach (T value in rest)
        {
            min = T.Min(min, value);
        }

        return min;
    }

    /// <summary>The largest of the values (NaN propagates as with <see cref="Math.Max(double, double)"/>).</summary>
    public static T Max<T>(T first, params ReadOnlySpan<T> rest)
        where T : INumber<T>
    {
        T max = first;
        foreach (T value in rest)
        {
            max = T.Max(max, value);
        }

        return max;
    }

    public static double RadiansToDegrees(double radians) => radians * (180.0 / Math.PI);

    public static float RadiansToDegrees(float radians) => radians * (180.0f / MathF.PI);

    /// <summary>
    /// The normal (Gaussian) density with mean 0 and standard deviation <paramref name="sigma"/>
    /// at <paramref name="x"/>: exp(-x² / 2σ²) / (σ √(2π)).
    /// </summary>
    public static double Gauss(double x, double sigma) =>
        Math.Exp(-(x * x) / (2 * sigma * sigma)) / (sigma * Math.Sqrt(2 * Math.PI));
}
