/*
 * Parses and formats generic rectangle values: both Parse overloads funnel into the
 * provider-taking TryParse and throw when it fails, while the ToString overloads funnel into one
 * that writes X, Y, Width and Height in that order.
 */
using PaintDotNet.Markup;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Rendering;

/// <summary>
/// INTERNAL USE ONLY.
/// This is just a helper class for implementing the members of IRect.
/// </summary>
internal static partial class RectImpl<TRect, T>
    where TRect
        : unmanaged
            , IFormattable
            , IParsable<TRect>
            , IRect<TRect, T>
    where T
        : unmanaged
            , IFormattable
            , IParsable<T>
{
    /// <summary>
    /// Without a caller-supplied provider, parsing uses TypeConverterHelper's invariant provider.
    /// </summary>
    public static TRect Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

    public static TRect Parse(string source, IFormatProvider? provider)
    {
        if (!TryParse(source, provider, out TRect region))
        {
            // Failure carries no message or inner detail about which part of the text was
            // rejected.
            throw new FormatException();
        }

        return region;
    }

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TRect result) => TryParse(s, null, out result);

    public static string ToString(in TRect rect) => ToString(in rect, null, null);

    public static string ToString(in TRect rect, IFormatProvider? provider) => ToString(in rect, null, provider);

    public static string ToString(in TRect rect, string? format, IFormatProvider? provider)
    {
        // An empty rectangle prints as "Empty" whatever its format or coordinates, so its X and Y
        // are dropped.
        if (rect.IsEmpty)
        {
            return "Empty";
        }

        return TokenizerHelper.ConvertToString(format, provider,
            rect.X,
            rect.Y,
            rect.Width,
            rect.Height);
    }
}
