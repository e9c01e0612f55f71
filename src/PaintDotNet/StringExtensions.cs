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
        /// The text up to (not including) its first NUL character, or the whole string when it has
        /// none (for fixed-length text fields padded or terminated with NULs).
        /// </summary>
        public static string TrimToNull(this string value)
        {
            int index = value.IndexOf('\0');
            return index < 0 ? value : value.Substring(0, index);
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
