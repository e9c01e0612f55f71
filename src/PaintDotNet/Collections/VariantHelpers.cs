/*
 * Lets a string and a char[] stand in for each other. Either one can come back as a string, a
 * read-only char span or a char array. For any other object, including null, the Try methods
 * report false and leave their out value null or default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

/// <summary>
/// Provides helpers for converting and acting upon variant objects. These variants are
/// types like 'char[]' and 'string', which need to be acted upon as if
/// they are either one.
/// </summary>
internal static class VariantHelpers
{
    /// <summary>
    /// A string input is returned as the same instance. A char[] is copied into a new string, so
    /// later changes to the array don't reach the result.
    /// </summary>
    internal static bool TryGetAsString(object stringOrChars, [NotNullWhen(true)] out string? @string)
    {
        if (stringOrChars is string s)
        {
            @string = s;
            return true;
        }
        else if (stringOrChars is char[] charArray)
        {
            @string = new string(charArray);
            return true;
        }
        else
        {
            @string = null;
            return false;
        }
    }

    /// <summary>
    /// Null stands for any input that is neither a string nor a char[], so callers can skip the out
    /// parameter.
    /// </summary>
    internal static string? TryGetAsString(object stringOrChars)
    {
        if (!TryGetAsString(stringOrChars, out string? s))
        {
            return null;
        }

        return s;
    }

    /// <summary>
    /// Nothing is copied: the span views the string's or the array's own memory. Writes to a char[]
    /// made after this call show through the span.
    /// </summary>
    internal static bool TryGetAsCharSpan(object stringOrChars, [MaybeNullWhen(false)] out ReadOnlySpan<char> span)
    {
        if (stringOrChars is string s)
        {
            span = s.AsSpan();
            return true;
        }
        else if (stringOrChars is char[] charArray)
        {
            span = charArray;
            return true;
        }
        else
        {
            span = default;
            return false;
        }
    }

    /// <summary>
    /// A char[] input is handed back as the same array, so it aliases the caller's data. A string
    /// yields a fresh copy from ToCharArray.
    /// </summary>
    internal static bool TryAsOrToCharArray(object value, [NotNullWhen(true)] out char[]? charArray)
    {
        charArray = value as char[];

        if (charArray is not null)
        {
            return true;
        }

        charArray = (value as string)?.ToCharArray();

        if (charArray is not null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The cheap cast to string is tried first, and a char[] is copied only when that cast fails.
    /// </summary>
    internal static bool TryAsOrToString(object value, [NotNullWhen(true)] out string? @string)
    {
        @string = value as string;

        if (@string is not null)
        {
            return true;
        }

        if (value is char[] charArray)
        {
            @string = new string(charArray);
            return true;
        }

        return false;
    }
}
