using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Markup;

namespace PaintDotNet.Rendering
{
    internal static partial class Point2Impl<TPoint2, T>
        where TPoint2 : unmanaged, IFormattable, IParsable<TPoint2>, IPoint2<TPoint2, T>
        where T : unmanaged, IFormattable, IParsable<T>
    {
        public static TPoint2 Parse(string source)
        {
            // Parse defaults to InvariantEnglishUS, whereas the provider-less TryParse below
            // passes null; the two overloads deliberately differ in culture.
            return Parse(source, TypeConverterHelper.InvariantEnglishUS);
        }

        public static TPoint2 Parse(string source, IFormatProvider? provider)
        {
            // Failed parsing, including null or malformed input, surfaces as FormatException with
            // no message.
            return !TryParse(source, provider, out var rawPoint2) ? throw new FormatException() : rawPoint2;
        }

        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TPoint2 result)
        {
            // A null provider here leaves the culture choice to the TryParse overload that takes a
            // provider.
            return TryParse(s, null, out result);
        }

        public static string ToString(in TPoint2 Point)
        {
            return ToString(in Point, null, null);
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation,
        /// using the specified culture-specific format information for its XY coordinate pair.
        /// </summary>
        /// <param name="Point">The instance to convert to a string.</param>
        /// <param name="provider">
        /// An object that supplies culture-specific format information about this instance.
        /// </param>
        /// <returns>
        /// The XY coordinates formatted as specified by <paramref name="provider"/>.
        /// </returns>
        public static string ToString(in TPoint2 Point, IFormatProvider? provider)
        {
            return ToString(in Point, null, provider);
        }

        /// <summary>
        /// Converts the numeric value of this instance to its equivalent string representation,
        /// using the specified format for its XY coordinate pair and the specified culture-specific format
        /// information.
        /// </summary>
        /// <param name="Point">The instance to convert to a string.</param>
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
        public static string ToString(in TPoint2 Point, string? format, IFormatProvider? provider)
        {
            // Both components are formatted with the same format and provider and joined by
            // TokenizerHelper, so the separator comes from that helper and the provider.
            return TokenizerHelper.ConvertToString(format, provider, Point.X, Point.Y);
        }
    }
}
