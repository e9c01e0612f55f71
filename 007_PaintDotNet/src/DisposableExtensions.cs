using System;

namespace PaintDotNet
{
    /// <summary>
    /// <c>field.Free(disposing)</c> in a Dispose(bool) override: the object is disposed only when
    /// <paramref name="disposing"/> is true (from a finalizer other managed objects must not be
    /// touched); a null field is skipped.
    /// </summary>
    internal static class DisposableExtensions
    {
        public static void Free<T>(this T? obj, bool disposing)
            where T : class, IDisposable
        {
            if (disposing)
            {
                obj?.Dispose();
            }
        }
    }
}
