/*
 * Parses and formats generic size values built from a width and height of type T. Every parse path
 * goes through the provider-taking TryParse, and every format path goes through the three-argument
 * ToString.
 */
using PaintDotNet.Markup;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Rendering
{
    internal static partial class SizeImpl<TSize, T>
        where TSize : unmanaged, IFormattable, IParsable<TSize>, ISize<TSize, T>
        where T : unmanaged, IFormattable, IParsable<T>
    {
        public static TSize Parse(string source)
        {
            // With no provider given, parsing uses TypeConverterHelper.InvariantEnglishUS.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static TSize Parse(string source, IFormatProvider provider)
        {
            if (!TryParse(source, provider, out TSize result))
            {
                // Any text that TryParse rejects surfaces here as a bare FormatException.
                throw new FormatException();
            }

            return result;
        }

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TSize result)
        {
            // This passes a null provider, not the InvariantEnglishUS provider that Parse(string)
            // uses.
            return TryParse(s, null, out result);
        }

        public static string ToString(in TSize size)
        {
            return ToString(size, null, null);
        }

        public static string ToString(in TSize size, IFormatProvider? provider)
        {
            return ToString(size, null, provider);
        }

        public static string ToString(in TSize size, string? format, IFormatProvider? provider)
        {
            // An empty size formats as the literal "Empty", not as its width and height.
            if (size.IsEmpty)
            {
                return "Empty";
            }
            else
            {
                return TokenizerHelper.ConvertToString(format, provider, size.Width, size.Height);
            }
        }
    }
}
