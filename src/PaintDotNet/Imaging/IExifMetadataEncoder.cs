using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal interface IExifMetadataEncoder
    : IDisposable
{
    /// <summary>
    /// Writes the given EXIF properties to the file's metadata, all at once.
    /// </summary>
    void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems);
}
