using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's layers, bottom-most first, to which a loader adds the layers it made.
/// </summary>
public interface IFileTypeLayerList
    : IList<IFileTypeLayer>,
      IObjectRef,
      IInternalImpl
{
}
