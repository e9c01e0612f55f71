/*
 * Disposable sink that takes EXIF and IPTC items one at a time and an XMP packet, with a separate
 * Commit call.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal interface IMetadataEncoder
        : IDisposable
    {
        void AddExifPropertyItem(ExifPropertyItem propertyItem);
        void AddIptcPropertyItem(IptcPropertyItem propertyItem);
        void SetXmpPacket(XmpPacket xmpPacket);
        void Commit();
    }
}
