#nullable enable
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Tools;

internal static class TransactedToolTokenExtensions
{
    /// <summary>
    /// True only for a non-null token that has neither responded nor been disposed. Callers can
    /// then skip a separate null check.
    /// </summary>
    public static bool IsActive([NotNullWhen(true)] this TransactedToolToken? token)
    {
        return token is not null && !token.HasResponded && !token.IsDisposed;
    }
}
