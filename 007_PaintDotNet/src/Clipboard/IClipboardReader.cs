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
public interface IClipboardReader<T>
    : IClipboardReader
{
    new T? MaybeGetData();
}
