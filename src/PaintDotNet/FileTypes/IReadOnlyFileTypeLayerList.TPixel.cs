using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's layers of one pixel type; also readable as the untyped list.
/// </summary>
public interface IReadOnlyFileTypeLayerList<TPixel>
    : IReadOnlyList<IReadOnlyFileTypeLayer<TPixel>>,
      IReadOnlyFileTypeLayerList,
      IObjectRef,
      IInternalImpl
    where TPixel : unmanaged, INaturalPixelInfo
{
}
