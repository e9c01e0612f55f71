using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// Extensions of <see cref="Validation"/> and the checks that callers chain on a value.
    /// </summary>
    internal static class ValidationExtensions
    {
        /// <summary>
        /// Throws <see cref="System.ArgumentNullException"/> when <paramref name="value"/> is null; returns it otherwise.
        /// </summary>
        public static T IsNotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            return Validate.IsNotNull(value, paramName);
        }
    }
}
