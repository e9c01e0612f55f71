using System;

namespace PaintDotNet;

/// <summary>
/// The Dispose(bool disposing) helpers in extension form: a field is disposed only when
/// disposing is true (from a finalizer other managed objects must not be touched).
/// </summary>
internal static class DisposableExtensions
{
    /// <summary>
    /// disposing.Free(ref this.field): clears the field, and disposes what it held when disposing.
    /// </summary>
    public static void Free<T>(this bool disposing, ref T? obj)
        where T : class, IDisposable
    {
        DisposableUtil.Free(ref obj, disposing);
    }

    /// <summary>
    /// this.field.Free(disposing): disposes the object when disposing; the field keeps its value.
    /// </summary>
    public static void Free(this IDisposable? obj, bool disposing)
    {
        if (disposing)
        {
            obj?.Dispose();
        }
    }

    /// <summary>
    /// Clears the field, and disposes what it held when disposing. The field may also be a
    /// disposable struct (the converters' CopyPixelsBufferingSource), which is reset to its default.
    /// </summary>
    public static void Dispose<T>(ref T? obj, bool disposing)
        where T : IDisposable
    {
        T? old = obj;
        obj = default;
        if (disposing)
        {
            old?.Dispose();
        }
    }

    /// <summary>
    /// list.FreeContents(): disposes each item and clears its slot (see
    /// <see cref="DisposableUtil.FreeContents{T}(IList{T})"/>).
    /// </summary>
    public static void FreeContents<T>(this IList<T?>? list)
        where T : class, IDisposable
    {
        DisposableUtil.FreeContents(list);
    }

    /// <summary>
    /// span.FreeContents(): disposes each item and clears its slot.
    /// </summary>
    public static void FreeContents<T>(this Span<T?> span)
        where T : class, IDisposable
    {
        DisposableUtil.FreeContents(span);
    }

    /// <summary>
    /// field = field.ReplaceRef(newRef): disposes the reference held and returns the new one,
    /// which the caller then holds (the same object handed back again is kept, not disposed).
    /// </summary>
    public static T? ReplaceRef<T>(this T? oldRef, T? newRef)
        where T : class, IDisposable
    {
        if (!ReferenceEquals(oldRef, newRef))
        {
            oldRef?.Dispose();
        }

        return newRef;
    }
}
