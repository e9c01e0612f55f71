/*
 * Parses and formats three-component points whose components are of type T, with every Parse and
 * ToString overload funnelling into the three-argument TryParse or ToString.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

internal static partial class Point3Impl<TPoint3, T>
    where TPoint3 : unmanaged, IFormattable, IParsable<TPoint3>, IPoint3<TPoint3, T>
    where T : unmanaged, IFormattable, IParsable<T>
{
    /// <summary>
    /// When no provider is given, parsing uses the invariant English (US) provider from
    /// TypeConverterHelper.
    /// </summary>
    public static TPoint3 Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    public static TPoint3 Parse(string source, IFormatProvider provider)
    {
        bool r = TryParse(source, provider, out TPoint3 result);

        if (!r)
        {
            // A false result from TryParse becomes an exception here, so callers of Parse never
            // receive the default result.
            throw new FormatException();
        }

        return result;
    }

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TPoint3 result)
    {
        bool r = TryParse(s, null, out TPoint3 result2);
        result = result2;
        return r;
    }

    public static string ToString(in TPoint3 Point) => ToString(in Point, null, null);

    public static string ToString(in TPoint3 Point, IFormatProvider? provider) => ToString(in Point, null, provider);

    public static string ToString(in TPoint3 Point, string? format, IFormatProvider? provider)
    {
        // Components are passed in X, Y, Z order, which fixes their order in the output string.
        return TokenizerHelper.ConvertToString(format, provider, [Point.X, Point.Y, Point.Z]);
    }
}
