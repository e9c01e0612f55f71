using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the three-component vector types, so that <see cref="Vector3Impl{TVector3, T}"/>
/// can parse and format any of them.
/// </summary>
public interface IVector3<TSelf, T>
    where TSelf : IVector3<TSelf, T>
{
    T X { get; }
    T Y { get; }
    T Z { get; }

    static abstract TSelf Create(T x, T y, T z);
}
