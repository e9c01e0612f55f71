namespace PaintDotNet;

/// <summary>
/// An array rented from a pool, returned to it on Dispose. The array may be longer than
/// RequestedLength; only its first RequestedLength elements are the buffer's contents.
/// </summary>
// Members as implemented by ArrayPoolBuffer<T>.
public interface IArrayPoolBuffer<T>
    : IDisposable
{
    T[] Array { get; }

    int RequestedLength { get; }

    /// <summary>
    /// The first RequestedLength elements of Array.
    /// </summary>
    Span<T> AsSpan();

    /// <summary>
    /// Growing past the array's length rents a larger one (copying the old contents when
    /// maintainContents is true); otherwise only RequestedLength changes.
    /// </summary>
    void SetRequestedLength(int newRequestedLength, bool maintainContents);
}
