using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    /// <summary>
    /// <c>value.NotNull()</c> passes a value on and throws where it is null, naming the expression
    /// (or the name given) in the exception. The Windows wrappers also call it in the static form,
    /// <c>ObjectExtensions.NotNull(value, name)</c>.
    /// </summary>
    internal static class ObjectExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T NotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string? name = null)
            where T : class
        {
            if (value is null)
            {
                ThrowNull(name);
            }

            return value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T NotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string? name = null)
            where T : struct
        {
            if (!value.HasValue)
            {
                ThrowNull(name);
            }

            return value.Value;
        }

        /// <summary>
        /// <c>value.IsNotNull()</c>: the same check as NotNull, under the name Validate.IsNotNull has,
        /// for a reference that is checked and passed on in one expression.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T IsNotNull<T>([NotNull] this T? value, [CallerArgumentExpression(nameof(value))] string? name = null)
            where T : class
        {
            return NotNull(value, name);
        }

        [DoesNotReturn]
        private static void ThrowNull(string? name)
        {
            throw new ArgumentNullException(name);
        }
    }
}
