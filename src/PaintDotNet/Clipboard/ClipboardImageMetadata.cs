using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Clipboard;

/// <summary>
/// Provides information about an image in the clipboard, without creating a
/// <see cref="IClipboardImage"/>.
/// </summary>
internal sealed record ClipboardImageMetadata
{
    /// <summary>
    /// Gets the pixel format of the image on the clipboard.
    /// </summary>
    public required PixelFormat PixelFormat { get; init; }

    /// <summary>
    /// Gets the size, in pixels, of the image on the clipboard.
    /// </summary>
    public required SizeInt32 Size { get; init; }
}
