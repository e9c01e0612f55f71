using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the rectangle types (location and size in one scalar type), so that
/// <see cref="RectImpl{TRect, T}"/> can parse and format any of them.
/// </summary>
public interface IRect<TSelf, T>
    where TSelf : IRect<TSelf, T>
{
    T X { get; }
    T Y { get; }
    T Width { get; }
    T Height { get; }

    /// <summary>A negative width or height marks the rectangle empty.</summary>
    bool IsEmpty { get; }

    static abstract TSelf Empty { get; }

    static abstract TSelf Create(T x, T y, T width, T height);
}
