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
    }
}
