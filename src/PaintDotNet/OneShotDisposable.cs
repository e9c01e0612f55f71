using System;
using System.Threading;

namespace PaintDotNet;

/// <summary>
/// Holds a disposable value for a scope and disposes it once, however often it is disposed.
/// </summary>
internal static class OneShotDisposable
{
    public static OneShotDisposable<T> Create<T>(T value)
        where T : class, IDisposable
    {
        return new OneShotDisposable<T>(value);
    }
}

internal sealed class OneShotDisposable<T>
    : IDisposable
      where T : class, IDisposable
{
    private T? value;

    public T Value => this.value ?? throw new ObjectDisposedException(nameof(OneShotDisposable<T>));

    public OneShotDisposable(T value)
    {
        ArgumentNullException.ThrowIfNull(value);
        this.value = value;
    }

    public void Dispose()
    {
        Interlocked.Exchange(ref this.value, null)?.Dispose();
    }
}
