using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the four-component vector types, so that <see cref="Vector4Impl{TVector4, T}"/>
/// can parse and format any of them.
/// </summary>
public interface IVector4<TSelf, T>
    where TSelf : IVector4<TSelf, T>
{
    T X { get; }
    T Y { get; }
    T Z { get; }
    T W { get; }

    static abstract TSelf Create(T x, T y, T z, T w);
}
