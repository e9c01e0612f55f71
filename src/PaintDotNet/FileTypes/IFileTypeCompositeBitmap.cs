using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// The flattened image of a document's visible layers, whose colour profile always exists.
/// </summary>
public interface IFileTypeCompositeBitmap
    : IFileTypeBitmapSource,
      IObjectRef,
      IInternalImpl
{
    internal new IColorProfile ColorProfile { get; }
}
