using System.Collections.Generic;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes;

/// <summary>
/// A document's layers, bottom-most first.
/// </summary>
public interface IReadOnlyFileTypeLayerList
    : IReadOnlyList<IReadOnlyFileTypeLayer>,
      IObjectRef,
      IInternalImpl
{
}
