using System;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Reads one kind of data from a clipboard transaction. Implemented only inside the program
/// (<see cref="ClipboardReader"/>).
/// </summary>
public interface IClipboardReader
    : IInternalImpl
{
    /// <summary>
    /// A cheap check, without reading the data: false means the data is surely not there, true
    /// only that it may be (the read may still give null).
    /// </summary>
    bool IsDataMaybeAvailable();

    /// <summary>
    /// Reads the data, or returns null when it is not there.
    /// </summary>
    object? MaybeGetData();
}

/// <summary>
/// A clipboard reader whose data has the type <typeparamref name="T"/>.
/// </summary>
public interface IClipboardReader<out T>
    : IClipboardReader
{
    new T? MaybeGetData();

    /// <summary>
    /// Hands the data to <paramref name="callback"/> while it is valid (it may be disposed right
    /// after) and gives back what the callback returns; false when there is no data.
    /// </summary>
    bool TryGetDataIndirect<TResult>(Func<T, TResult> callback, out TResult result)
        where TResult : class;
}
