using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the two-component vector types, so generic code can read and build any of them.
/// </summary>
public interface IVector2<TSelf, T>
    where TSelf : IVector2<TSelf, T>
{
    T X { get; }
    T Y { get; }

    static abstract TSelf Create(T x, T y);
}
