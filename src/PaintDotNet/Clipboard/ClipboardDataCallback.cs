namespace PaintDotNet.Clipboard;

/// <summary>
/// Reads or fills the bytes of a clipboard format while they are locked in memory.
/// </summary>
public delegate void ClipboardDataCallback(ExtentPtr<byte> data);

/// <summary>
/// The older form of <see cref="ClipboardDataCallback"/>: a pointer and a length.
/// </summary>
public unsafe delegate void ClipboardNativeDataCallback(byte* pData, long dataLength);
