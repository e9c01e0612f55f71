using System;
using System.Collections.Generic;

namespace PaintDotNet.Clipboard;

/// <summary>
/// An open session on the system clipboard: its formats can be listed, read and written until the
/// transaction is disposed, which closes the clipboard again.
/// </summary>
/// <remarks>
/// The readers and writers of images, text and managed objects are extension methods
/// (<see cref="ClipboardTransactionExtensions"/>) built on these members.
/// </remarks>
public interface IClipboardTransaction
    : IIsDisposed,
      IInternalImpl
{
    /// <summary>The clipboard this transaction was opened on.</summary>
    IClipboard Clipboard { get; }

    /// <summary>Removes every format from the clipboard and takes ownership of it.</summary>
    void Empty();

    /// <summary>Registers (or looks up) a named clipboard format and returns its ID.</summary>
    uint RegisterNativeFormat(string formatName);

    /// <summary>The IDs of the formats now on the clipboard, in the order the clipboard lists them.</summary>
    IReadOnlyList<uint> GetNativeDataFormats();

    /// <summary>The name of a registered format, or null for a predefined or unknown one.</summary>
    string? TryGetNativeFormatName(uint formatID);

    bool IsNativeDataPresent(uint formatID);

    /// <summary>The raw handle of a format's data, or zero when the format is not present.</summary>
    nint TryGetNativeDataHandle(uint formatID);

    /// <summary>
    /// Hands the bytes of a format to <paramref name="readDataCallback"/> while they are locked;
    /// returns false when the format is not present.
    /// </summary>
    bool TryGetNativeData(uint formatID, ClipboardDataCallback readDataCallback);

    /// <summary>
    /// Allocates <paramref name="dataLength"/> bytes, lets <paramref name="writeDataCallback"/> fill
    /// them and places them on the clipboard under <paramref name="formatID"/>.
    /// </summary>
    void AddNativeData(uint formatID, nint dataLength, ClipboardDataCallback writeDataCallback);

    void AddNativeData(uint formatID, nint hGlobal);

    [Obsolete("Use the overload that takes a ClipboardDataCallback instead")]
    bool TryGetNativeData(uint formatID, ClipboardNativeDataCallback readDataCallback);

    [Obsolete("Use the overload that takes a ClipboardDataCallback instead")]
    void AddNativeData(uint formatID, long dataLength, ClipboardNativeDataCallback writeDataCallback);
}
