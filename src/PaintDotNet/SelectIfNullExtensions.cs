#nullable enable

namespace PaintDotNet
{
    internal static class SelectIfNullExtensions
    {
        /// <summary>
        /// Gives the value itself, or ifNull where the value is null.
        /// </summary>
        public static T SelectIfNull<T>(this T? value, T ifNull)
            where T : class
        {
            return value ?? ifNull;
        }
    }
}
