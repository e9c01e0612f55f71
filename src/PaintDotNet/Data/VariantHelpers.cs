/*
 * Converts metadata values that may arrive either as a string or as a char array. Each Try method
 * checks the string case and the char array case, and for anything else, including null, reports
 * failure with a null or default output.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Data
{
    internal static class VariantHelpers
    {
        internal static bool TryGetAsString(object? stringOrChars, [NotNullWhen(true)] out string? @string)
        {
            if (stringOrChars is string s)
            {
                @string = s;
                return true;
            }
            else if (stringOrChars is char[] ca)
            {
                // A char array is copied into a new string, so later changes to the array do not
                // affect the result.
                @string = new string(ca);
                return true;
            }
            else
            {
                @string = null;
                return false;
            }
        }

        /// <summary>
        /// Returns null instead of false when the value is neither a string nor a char array.
        /// </summary>
        internal static string? TryGetAsString(object stringOrChars)
        {
            if (!TryGetAsString(stringOrChars, out var maybeString))
            {
                return null;
            }

            return maybeString;
        }

        /// <summary>
        /// No copy is made here: the span views the string's or the array's own characters.
        /// </summary>
        internal static bool TryGetAsCharSpan(object? stringOrChars, [MaybeNullWhen(false)] out ReadOnlySpan<char> span)
        {
            if (stringOrChars is string s)
            {
                span = s;
                return true;
            }
            else if (stringOrChars is char[] ca)
            {
                span = ca;
                return true;
            }
            else
            {
                span = default;
                return false;
            }
        }

        internal static bool TryAsOrToCharArray(object? value, [NotNullWhen(true)] out char[]? charArray)
        {
            if (value is char[] ca)
            {
                // A char array comes back as the same instance, while a string is copied by
                // ToCharArray; null falls through both cases and returns false.
                charArray = ca;
                return true;
            }

            charArray = (value as string)?.ToCharArray();
            if (charArray is not null)
            {
                return true;
            }

            return false;
        }

        internal static bool TryAsOrToString(object? value, [NotNullWhen(true)] out string? @string)
        {
            if (value is string s)
            {
                @string = s;
                return true;
            }

            if (value is char[] ca)
            {
                @string = new string(ca);
                return true;
            }

            @string = null;
            return false;
        }
    }
}
