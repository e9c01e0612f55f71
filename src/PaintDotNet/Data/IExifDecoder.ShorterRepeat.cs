/*
 * Disposable source that yields a sequence of EXIF property items.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IExifDecoder
        : IDisposable
    {
        IEnumerable<ExifPropertyItem> GetExifPropertyItems();
    }
}
