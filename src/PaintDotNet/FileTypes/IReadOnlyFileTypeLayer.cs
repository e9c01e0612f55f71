using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A layer of a document as a saver sees it: its pixels and its settings.
/// </summary>
public interface IReadOnlyFileTypeLayer
    : IObjectRef,
      IInternalImpl
{
    SizeInt32 Size { get; }

    PixelFormat PixelFormat { get; }

    /// <summary>
    /// The layer's name; empty where none was set.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The name as it was set: null where none was.
    /// </summary>
    string? NameRaw { get; }

    bool Visible { get; }

    /// <summary>
    /// From 0 (transparent) to 1 (opaque).
    /// </summary>
    float Opacity { get; }

    LayerBlendMode BlendMode { get; }

    IReadOnlyFileTypeLayerMetadata Metadata { get; }

    IFileTypeBitmapSource GetBitmap();
}
