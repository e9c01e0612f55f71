using PaintDotNet.Diagnostics;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// The argument checks of <see cref="Validate"/> in extension form, for a check and an assignment
/// in one expression (<c>this.Index = index.IsNotNegative();</c>).
/// </summary>
internal static class ArgumentValidationExtensions
{
    /// <summary>
    /// Throws ArgumentOutOfRangeException if the value is negative; returns the value.
    /// </summary>
    public static T IsNotNegative<T>(this T value, [CallerArgumentExpression(nameof(value))] string? paramName = null)
        where T : INumber<T>
    {
        return Validate.IsNotNegative(value, paramName);
    }
}
