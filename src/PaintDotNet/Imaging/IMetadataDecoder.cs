using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

/// <summary>
/// Reads every kind of metadata that an image file holds. A kind that the file lacks gives an
/// empty sequence (or false, or null), never an error.
/// </summary>
internal interface IMetadataDecoder
    : IDisposable
{
    bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata);

    IEnumerable<ExifPropertyItem> GetExifPropertyItems();

    IEnumerable<IptcPropertyItem> GetIptcPropertyItems();

    /// <summary>
    /// Null when the file holds no XMP packet.
    /// </summary>
    XmpPacket? TryGetXmpPacket();

    IEnumerable<CustomPropertyItem> GetCustomPropertyItems();
}
