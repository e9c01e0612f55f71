/*
 * Parses and formats four-component vectors whose element type is generic. The Parse overloads
 * funnel into the provider-taking TryParse and throw when it returns false. The ToString overloads
 * funnel into the three-argument form, which passes X, Y, Z and W, in that order, to
 * TokenizerHelper.ConvertToString.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

internal static partial class Vector4Impl<TVector4, T>
    where TVector4 : unmanaged, IFormattable, IParsable<TVector4>, IVector4<TVector4, T>
    where T : unmanaged, IFormattable, IParsable<T>
{
    public static TVector4 Parse(string source)
    {
        // Supplies a fixed invariant provider, whereas the single-argument TryParse passes null
        // instead.
        return Parse(source, TypeConverterHelper.InvariantEnglishUS);
    }

    public static TVector4 Parse(string source, IFormatProvider? provider)
    {
        if (!TryParse(source, provider, out var result))
        {
            // Thrown without a message, since TryParse reports failure only by returning false.
            throw new FormatException();
        }

        return result;
    }

    public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TVector4 result)
    {
        return TryParse(s, null, out result);
    }

    public static string ToString(in TVector4 vector)
    {
        return ToString(in vector, null, null);
    }

    public static string ToString(in TVector4 vector, IFormatProvider? provider)
    {
        return ToString(in vector, null, provider);
    }

    public static string ToString(in TVector4 vector, string? format, IFormatProvider? provider)
    {
        // Component order here fixes the order of values in the produced text.
        return TokenizerHelper.ConvertToString(
            format,
            provider,
            vector.X, vector.Y, vector.Z, vector.W);
    }
}
