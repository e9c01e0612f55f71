using System;

namespace PaintDotNet.Clipboard;

/// <summary>
/// The system clipboard, opened one transaction at a time.
/// </summary>
public interface IClipboard
{
    /// <summary>Opens the clipboard on behalf of <paramref name="window"/>.</summary>
    IClipboardTransaction Open(IntPtr window);
}
