using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface ICustomMetadataDecoder
    : IDisposable
{
    /// <summary>
    /// The format's own metadata items (such as PNG text chunks); empty when it has none.
    /// </summary>
    IEnumerable<CustomPropertyItem> GetCustomPropertyItems();
}
