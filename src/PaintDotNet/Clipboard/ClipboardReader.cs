/*
 * Base for clipboard readers that wraps the subclass hooks in a shared error policy. The
 * availability probe turns any non-critical exception into false. The data fetch runs its hook
 * through RetryManager's memory-sensitive retry and rejects a result that already reports itself
 * disposed. The generic subclass routes the untyped hook to a typed one and casts results back to
 * T. By default it implements indirect access by fetching the data and passing it to a callback.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.Clipboard;

internal abstract class ClipboardReader
    : IClipboardReader
{
    protected ClipboardReader()
    {
    }

    public bool IsDataMaybeAvailable()
    {
        try
        {
            return this.OnIsDataMaybeAvailable();
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            return false;
        }
    }

    protected abstract bool OnIsDataMaybeAvailable();

    public object? MaybeGetData()
    {
        var data = RetryManager.RunMemorySensitiveOperation(() => this.OnMaybeGetData());
        // A disposed result surfaces here as ObjectDisposedException instead of reaching the
        // caller as unusable data.
        if (data is IIsDisposed isDisposed && isDisposed.IsDisposed)
        {
            throw new ObjectDisposedException(nameof(data));
        }

        return data;
    }

    protected abstract object? OnMaybeGetData();

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}

internal abstract class ClipboardReader<T>
    : ClipboardReader, IClipboardReader<T>
    where T : class
{
    protected ClipboardReader()
    {
    }

    public new T? MaybeGetData()
    {
        return (T?)base.MaybeGetData();
    }

    protected sealed override object? OnMaybeGetData() => this.OnMaybeGetDataT();

    protected abstract T? OnMaybeGetDataT();

    public bool TryGetDataIndirect<TResult>(Func<T, TResult> callback, out TResult result)
            where TResult : class
    {
        return this.OnTryGetDataIndirect(callback, out result);
    }

    protected virtual bool OnTryGetDataIndirect<TResult>(Func<T, TResult> callback, out TResult result)
            where TResult : class
    {
        if (this.MaybeGetData() is T data)
        {
            result = callback(data);
            return true;
        }

        // When no data is available, result is null despite its non-nullable type, so callers must
        // check the returned bool first.
        result = null!;
        return false;
    }
}
