using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's layers of one pixel type; also usable as the untyped list, and readable as the
/// read-only lists.
/// </summary>
public interface IFileTypeLayerList<TPixel>
    : IList<IFileTypeLayer<TPixel>>,
      IFileTypeLayerList,
      IReadOnlyFileTypeLayerList<TPixel>,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
