using PaintDotNet.Functional;
using System;

namespace PaintDotNet.Concurrency
{
    /// <summary>
    /// An outcome that arrives later. <see cref="Receive"/> registers a handler that gets the
    /// result once it is known (at once if it already is) and returns the outcome of that handler
    /// as a new <see cref="IAsync"/>, so handlers chain.
    /// </summary>
    public interface IAsync
    {
        IAsync Receive(Action<Result> handler);
    }

    /// <summary>
    /// An <see cref="IAsync"/> whose successful result carries a value of type
    /// <typeparamref name="T"/>.
    /// </summary>
    public interface IAsync<T>
        : IAsync
    {
        IAsync Receive(Action<Result<T>> handler);
    }

    /// <summary>
    /// The writable side of an <see cref="IAsync"/>: the first <see cref="SetResult"/> completes it
    /// and later calls return false.
    /// </summary>
    public interface IAsyncSource
        : IAsync
    {
        bool SetResult(Result result);
    }

    public interface IAsyncSource<T>
        : IAsync<T>
    {
        bool SetResult(Result<T> result);
    }
}
