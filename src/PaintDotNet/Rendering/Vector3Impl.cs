using System;
using PaintDotNet.Markup;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Rendering
{
    internal static partial class Vector3Impl<TVector3, T>
        where TVector3 : unmanaged, IFormattable, IParsable<TVector3>, IVector3<TVector3, T>
        where T : unmanaged, IFormattable, IParsable<T>
    {
        /// <summary>
        /// Converts the string representation of a number to its <see cref="TVector3"/>
        /// equivalent.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static TVector3 Parse(string source) => Parse(source, TypeConverterHelper.InvariantEnglishUS);

        /// <summary>
        /// Converts the string representation of a number in a specified culture-specific format
        /// to its <see cref="TVector3"/> equivalent.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        /// <exception cref="FormatException"></exception>
        public static TVector3 Parse(string source, IFormatProvider? provider)
        {
            // Parse turns a failed TryParse into FormatException, so both paths accept exactly the
            // same inputs.
            if (!TryParse(source, provider, out var result))
            {
                // No message or inner exception is attached, so the caller only learns the text
                // was rejected, not which component failed.
                throw new FormatException();
            }

            return result;
        }

        /// <summary>
        /// Converts the string representation of a number to its <see cref="TVector3"/>
        /// equivalent. A return value indicates whether the conversion succeeded or failed.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParse([NotNullWhen(true)] string? s, [MaybeNullWhen(false)] out TVector3 result)
        {
            // Passing a null provider here leaves culture selection to the provider-aware
            // overload, whereas Parse(string) above pins the invariant English culture; the two
            // entry points may therefore disagree on inputs such as decimal commas.
            return TryParse(s, provider: null, out result);
        }

        /// <summary>
        /// Converts the numeric value of the current <see cref="TVector3"/> object to
        /// its equivalent string representation.
        /// </summary>
        /// <returns></returns>
        public static string ToString(in TVector3 vector)
        {
            // A null format and provider defer to TokenizerHelper's defaults, which must stay in
            // step with what Parse(string) accepts for round-tripping.
            return ToString(in vector, null, null);
        }

        /// <summary>
        /// Converts the numeric value of the current <see cref="TVector3"/> object to
        /// its equivalent string representation using the specified culture-specific format
        /// information.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static string ToString(in TVector3 vector, IFormatProvider? provider)
        {
            // Only the culture is overridden; each component still uses its type's default number
            // format.
            return ToString(in vector, null, provider);
        }

        /// <summary>
        /// Converts the numeric value of the current <see cref="TVector3"/> object to
        /// its equivalent string representation using the specified format and culture-specific
        /// format information.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static string ToString(in TVector3 vector, string? format, IFormatProvider? provider)
        {
            // Components are passed in X, Y, Z order, and the tokenized output must keep that
            // order because parsing reads them back the same way.
            return TokenizerHelper.ConvertToString(
                format,
                provider,
                vector.X,
                vector.Y,
                vector.Z);
        }
    }
}
