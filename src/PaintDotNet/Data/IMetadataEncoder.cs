/*
 * A disposable writer that takes EXIF and IPTC items one at a time and an XMP packet, and finishes
 * with Commit.
 */
using System;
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
