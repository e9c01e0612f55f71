#nullable enable

using System;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Holds a disposable object; disposing the holder releases what it holds (when it owns it).
    /// Ref is null once the holder is disposed or when it holds nothing.
    /// </summary>
    public interface IDisposableHolder
        : IDisposable
    {
        IDisposable? Ref { get; }
    }

    public interface IDisposableHolder<out T>
        : IDisposableHolder
        where T : class, IDisposable
    {
        new T? Ref { get; }
    }
}
