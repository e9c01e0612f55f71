using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// The shape shared by the size types, so that <see cref="SizeImpl{TSize, T}"/> can parse and
/// format any of them.
/// </summary>
public interface ISize<TSelf, T>
    where TSelf : ISize<TSelf, T>
{
    T Width { get; }
    T Height { get; }
    bool IsEmpty { get; }

    static abstract TSelf Empty { get; }

    static abstract TSelf Create(T width, T height);
}
