using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A layer whose pixels are a bitmap.
/// </summary>
public interface IReadOnlyFileTypeBitmapLayer
    : IReadOnlyFileTypeLayer,
      IObjectRef,
      IInternalImpl
{
    /// <summary>
    /// The layer's own bitmap, without the wrapper that <see cref="IReadOnlyFileTypeLayer.GetBitmap"/>
    /// puts around it.
    /// </summary>
    internal IBitmap GetBitmapInternal();
}
