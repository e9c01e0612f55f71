/*
 * Disposable source of EXIF and IPTC item sequences plus an XMP packet, which may be null.
 */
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
