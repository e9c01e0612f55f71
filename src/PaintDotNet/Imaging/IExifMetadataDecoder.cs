using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface IExifMetadataDecoder
    : IDisposable
{
    /// <summary>
    /// The EXIF properties of the file, in every section; empty when it has none.
    /// </summary>
    IEnumerable<ExifPropertyItem> GetExifPropertyItems();
}
