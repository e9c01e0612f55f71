using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the three-dimensional point types, so that <see cref="Point3Impl{TPoint3, T}"/>
/// can parse and format any of them.
/// </summary>
public interface IPoint3<TSelf, T>
    where TSelf : IPoint3<TSelf, T>
{
    T X { get; }
    T Y { get; }
    T Z { get; }

    static abstract TSelf Create(T x, T y, T z);
}
