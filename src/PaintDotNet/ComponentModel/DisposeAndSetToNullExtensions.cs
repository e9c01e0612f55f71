using System;

namespace PaintDotNet.ComponentModel;

internal static class DisposeAndSetToNullExtensions
{
    /// <summary>
    /// Disposes the object a field holds, if any. The callers use it on their own fields in
    /// Dispose; an extension method cannot clear a field of class or interface type, so the
    /// field keeps its (disposed) object.
    /// </summary>
    public static void DisposeAndSetToNull(this IDisposable? disposable)
    {
        disposable?.Dispose();
    }
}
