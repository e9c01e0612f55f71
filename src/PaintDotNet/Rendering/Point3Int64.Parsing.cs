/*
 * Turns text into a Point3Int64 by handing each overload to the matching overload of the generic
 * Point3Impl helper, typed for this struct and long components.
 */
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Rendering;

public partial struct Point3Int64
{
    public static Point3Int64 Parse(string source) => Point3Impl<Point3Int64, long>.Parse(source);

    public static Point3Int64 Parse(string source, IFormatProvider? provider) =>
        Point3Impl<Point3Int64, long>.Parse(source, provider);

    /// <summary>
    /// NotNullWhen(true) lets callers treat s as non-null after a true return.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out Point3Int64 result) =>
        Point3Impl<Point3Int64, long>.TryParse(s, out result);

    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out Point3Int64 result) =>
        Point3Impl<Point3Int64, long>.TryParse(s, provider, out result);
}
