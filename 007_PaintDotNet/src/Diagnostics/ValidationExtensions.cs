using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// Extensions of <see cref="Validation"/>. The files that import it with <c>using static</c>
    /// call only <see cref="Validation"/>'s own checks so far; <see cref="IsNotNull"/> is
    /// called on the value itself.
    /// </summary>
    internal static class ValidationExtensions
    {
        /// <summary>
        /// Throws ArgumentNullException when the value is null; otherwise returns it, so that a
        /// field can be assigned in the same statement (as <see cref="Validate.IsNotNull{T}(T, string?)"/>).
        /// </summary>
        public static T IsNotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
            where T : class
        {
            return Validate.IsNotNull(value, paramName);
        }
    }
}
