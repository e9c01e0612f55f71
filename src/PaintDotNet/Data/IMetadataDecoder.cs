/*
 * A disposable reader that yields EXIF and IPTC property items, plus an XMP packet that may be
 * null.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IMetadataDecoder
        : IDisposable
    {
        IEnumerable<ExifPropertyItem> GetExifPropertyItems();
        IEnumerable<IptcPropertyItem> GetIptcPropertyItems();
        XmpPacket? TryGetXmpPacket();
    }
}
