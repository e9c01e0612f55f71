#nullable enable
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Tools;

internal static class TransactedToolTokenExtensions
{
    /// <summary>
    /// True only for a non-null token that has not been disposed and has not responded, or is
    /// responding (its transaction is ending or cancelling). Callers can then skip a separate
    /// null check.
    /// </summary>
    public static bool IsActive([NotNullWhen(true)] this TransactedToolToken? token)
    {
        return token is not null && (!token.HasResponded || token.IsResponding) && !token.IsDisposed;
    }

    /// <summary>
    /// Whether the state is one of the given ones.
    /// </summary>
    public static bool IsOneOf(this TransactedToolState state, params ReadOnlySpan<TransactedToolState> states)
    {
        return states.Contains(state);
    }
}
