/*
 * Disposable sink that takes a whole list of EXIF property items at once.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IExifEncoder
        : IDisposable
    {
        void CommitExifPropertyItems(IReadOnlyList<ExifPropertyItem> propertyItems);
    }
}
