namespace PaintDotNet.Clipboard;

/// <summary>
/// Adds one kind of data to an open clipboard transaction, in the native format(s) the writer
/// stands for.
/// </summary>
public interface IClipboardWriter
    : IInternalImpl
{
    /// <summary>Tells whether <see cref="AddData(object)"/> would accept the data.</summary>
    bool CanAddData(object? data);

    /// <summary>Adds the data to the transaction; throws when <see cref="CanAddData(object?)"/> says no.</summary>
    void AddData(object data);
}

public interface IClipboardWriter<T>
    : IClipboardWriter
{
    bool CanAddData(T? data);

    void AddData(T data);
}
