using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// The fluent form of the argument checks on a value: value.Verify().IsNotNull() throws for a
    /// null value and otherwise gives the value back, so that a call can go on from it.
    /// </summary>
    internal static class VerifyExtensions
    {
        public static Verifiable<T> Verify<T>(this T? value, [CallerArgumentExpression(nameof(value))] string? valueName = null)
            where T : class
        {
            return new Verifiable<T>(value, valueName);
        }
    }

    internal readonly struct Verifiable<T>
        where T : class
    {
        private readonly T? value;
        private readonly string? valueName;

        public Verifiable(T? value, string? valueName)
        {
            this.value = value;
            this.valueName = valueName;
        }

        public T IsNotNull()
        {
            if (this.value is null)
            {
                throw new ArgumentNullException(this.valueName);
            }

            return this.value;
        }
    }
}
