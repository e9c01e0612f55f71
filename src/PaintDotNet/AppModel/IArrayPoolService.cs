using System;

namespace PaintDotNet.AppModel;

/// <summary>
/// Rents pooled arrays to plugins; disposing a buffer returns its array to the pool.
/// </summary>
public interface IArrayPoolService
{
    [Obsolete]
    IArrayPoolBuffer<T> Rent<T>(int minimumLength);

    /// <summary>
    /// With clearArrayOnReturn, the array is cleared when it goes back to the pool.
    /// </summary>
    [Obsolete]
    IArrayPoolBuffer<T> Rent<T>(int minimumLength, bool clearArrayOnReturn);
}
