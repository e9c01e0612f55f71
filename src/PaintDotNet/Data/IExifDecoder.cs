/*
 * A disposable source that yields a sequence of EXIF property items.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IExifDecoder
        : IDisposable
    {
        IEnumerable<ExifPropertyItem> GetExifPropertyItems();
    }
}
