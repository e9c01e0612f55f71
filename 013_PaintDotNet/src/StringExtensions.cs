using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet
{
    internal static class StringExtensions
    {
        /// <summary>
        /// The string itself, or <paramref name="defaultValue"/> when it is null (for example to
        /// log "«null»" for a missing value).
        /// </summary>
        public static string ValueOrDefault(this string? value, string defaultValue)
        {
            return value ?? defaultValue;
        }

        /// <summary>
        /// As string.IsNullOrEmpty, called on the string itself.
        /// </summary>
        public static bool IsNullOrEmpty([NotNullWhen(false)] this string? value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// The strings one after another with <paramref name="separator"/> between each two (as
        /// string.Join); an empty sequence gives an empty string.
        /// </summary>
        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }

        /// <inheritdoc cref="Join(IEnumerable{string}, string)"/>
        public static string Join(this IEnumerable<string> values, char separator)
        {
            return string.Join(separator, values);
        }
    }
}
