/*
 * Turns text into rectangles, sizes, points and vectors of any component type T. Every TryParse
 * walks one TokenizerHelper over the text, reading a fixed number of components in order with
 * TryParseNextToken and then calling TryLastTokenRequired. Success needs every call to return
 * true, and any failure leaves the result default and returns false. Rectangles and sizes first
 * check for the word Empty, and every method returns false for a null string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering;

// The parsing halves of the shared helpers: each reads the list that its ToString writes.

internal static partial class RectImpl<TRect, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TRect result)
    {
        // A null string fails before the tokenizer is created.
        if (s is null)
        {
            result = default;
            return false;
        }

        // ToString writes an empty rectangle as the word "Empty".
        if (s.AsSpan().Trim().SequenceEqual("Empty"))
        {
            // Surrounding white space is trimmed, but the match is ordinal and case-sensitive, so
            // "  Empty " parses and "empty" does not.
            result = TRect.Empty;
            return true;
        }

        TokenizerHelper th = new(s, provider);
        // Components are read in the order x, y, width, height, and && stops at the first token
        // that fails to parse; TryLastTokenRequired must also succeed. For tokens 1, 2, 3 and 4
        // the result is TRect.Create(1, 2, 3, 4).
        if (th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryParseNextToken(provider, out T width)
            && th.TryParseNextToken(provider, out T height)
            && th.TryLastTokenRequired())
        {
            result = TRect.Create(x, y, width, height);
            return true;
        }

        // On failure the out value is default, which the MaybeNullWhen(false) attribute allows.
        result = default;
        return false;
    }
}

internal static partial class SizeImpl<TSize, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TSize result)
    {
        if (s is null)
        {
            result = default;
            return false;
        }

        // This is the same trimmed, ordinal check for "Empty" as for rectangles.
        if (s.AsSpan().Trim().SequenceEqual("Empty"))
        {
            result = TSize.Empty;
            return true;
        }

        TokenizerHelper th = new(s, provider);
        // Width is read before height, and nothing is built unless TryLastTokenRequired also
        // passes.
        if (th.TryParseNextToken(provider, out T width)
            && th.TryParseNextToken(provider, out T height)
            && th.TryLastTokenRequired())
        {
            result = TSize.Create(width, height);
            return true;
        }

        result = default;
        return false;
    }
}

internal static partial class Point2Impl<TPoint2, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TPoint2 result)
    {
        // The tokenizer is built before s is checked for null, but the null check is the first
        // condition, so no token is read from a null string.
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryLastTokenRequired())
        {
            // Points have no "Empty" form; the text must hold x and y.
            result = TPoint2.Create(x, y);
            return true;
        }

        result = default;
        return false;
    }
}

internal static partial class Point3Impl<TPoint3, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TPoint3 result)
    {
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryParseNextToken(provider, out T z)
            && th.TryLastTokenRequired())
        {
            // For tokens 1, 2 and 3 the result is TPoint3.Create(1, 2, 3).
            result = TPoint3.Create(x, y, z);
            return true;
        }

        result = default;
        return false;
    }
}

internal static partial class Vector3Impl<TVector3, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TVector3 result)
    {
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryParseNextToken(provider, out T z)
            && th.TryLastTokenRequired())
        {
            // This has the same shape as the three-component point; only the type built differs.
            result = TVector3.Create(x, y, z);
            return true;
        }

        result = default;
        return false;
    }
}

internal static partial class Vector4Impl<TVector4, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TVector4 result)
    {
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryParseNextToken(provider, out T z)
            && th.TryParseNextToken(provider, out T w)
            && th.TryLastTokenRequired())
        {
            // The fourth token is w, so tokens 1, 2, 3 and 4 give TVector4.Create(1, 2, 3, 4).
            result = TVector4.Create(x, y, z, w);
            return true;
        }

        result = default;
        return false;
    }
}

internal static partial class Vector2Impl<TVector2, T>
{
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, [MaybeNullWhen(false)] out TVector2 result)
    {
        TokenizerHelper th = new(s, provider);
        if (s is not null
            && th.TryParseNextToken(provider, out T x)
            && th.TryParseNextToken(provider, out T y)
            && th.TryLastTokenRequired())
        {
            // As with Point2Impl, two tokens, x then y, build the result.
            result = TVector2.Create(x, y);
            return true;
        }

        result = default;
        return false;
    }
}
