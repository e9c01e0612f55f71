/*
 * A disposable sink that commits a read-only list of EXIF property items in one call.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IExifEncoder
        : IDisposable
    {
        void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems);
    }
}
