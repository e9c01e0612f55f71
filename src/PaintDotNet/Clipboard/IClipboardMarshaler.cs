using System;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Creates the reader and the writer of one managed data type for a clipboard transaction.
/// </summary>
public interface IClipboardMarshaler
    : IInternalImpl
{
    Type DataType { get; }

    bool CanRead { get; }

    bool CanWrite { get; }

    IClipboardReader CreateReader(IClipboardTransaction transaction);

    IClipboardWriter CreateWriter(IClipboardTransaction transaction);
}

public interface IClipboardMarshaler<T>
    : IClipboardMarshaler
{
    new IClipboardReader<T> CreateReader(IClipboardTransaction transaction);

    new IClipboardWriter<T> CreateWriter(IClipboardTransaction transaction);
}
