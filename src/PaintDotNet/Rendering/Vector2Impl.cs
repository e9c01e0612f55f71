using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering
{
    internal static partial class Vector2Impl<TVector2, T>
        where TVector2 : unmanaged, IFormattable, IParsable<TVector2>, IVector2<TVector2, T>
        where T : unmanaged, IFormattable, IParsable<T>
    {
        public static TVector2 Parse(string source)
        {
            // Parse defaults to InvariantEnglishUS, whereas the provider-less TryParse below
            // passes null; the two overloads deliberately differ in culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static TVector2 Parse(string source, IFormatProvider? provider)
        {
            // Failed parsing, including null or malformed input, surfaces as FormatException with
            // no message.
            return !TryParse(source, provider, out var rawPoint2) ? throw new FormatException() : rawPoint2;
        }

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TVector2 result)
        {
            // A null provider here leaves the culture choice to the TryParse overload that takes a
            // provider.
            return TryParse(s, null, out result);
        }

        public static string ToString(in TVector2 vector)
        {
            return ToString(in vector, null, null);
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation,
        /// using the specified culture-specific format information for its XY coordinate pair.
        /// </summary>
        /// <param name="vector">The instance to convert to a string.</param>
        /// <param name="provider">
        /// An object that supplies culture-specific format information about this instance.
        /// </param>
        /// <returns>
        /// The XY coordinates formatted as specified by <paramref name="provider"/>.
        /// </returns>
        public static string ToString(in TVector2 vector, IFormatProvider? provider)
        {
            return ToString(in vector, null, provider);
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation,
        /// using the specified format for its XY coordinate pair and the specified culture-specific format
        /// information.
        /// </summary>
        /// <param name="vector">The instance to convert to a string.</param>
        /// <param name="format">
        /// The format to use.
        /// <para>-or-</para>
        /// <para><c>null</c> to use the default format.</para>
        /// </param>
        /// <param name="provider">
        /// An object that supplies culture-specific format information about this instance.
        /// </param>
        /// <returns>
        /// The XY coordinates formatted as specified by <paramref name="format"/> and
        /// <paramref name="provider"/>.
        /// </returns>
        public static string ToString(in TVector2 vector, string? format, IFormatProvider? provider)
        {
            // Both components are formatted with the same format and provider and joined by
            // TokenizerHelper, so the separator comes from that helper and the provider.
            return TokenizerHelper.ConvertToString(format, provider, vector.X, vector.Y);
        }
    }
}
