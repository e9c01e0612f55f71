using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the two-dimensional point types, so that <see cref="Point2Impl{TPoint2, T}"/>
/// can parse and format any of them.
/// </summary>
public interface IPoint2<TSelf, T>
    where TSelf : IPoint2<TSelf, T>
{
    T X { get; }
    T Y { get; }

    static abstract TSelf Create(T x, T y);
}
