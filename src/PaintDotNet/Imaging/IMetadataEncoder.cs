using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// Gathers metadata items for an image file; they are written only by <see cref="Commit"/>,
/// which may be called once.
/// </summary>
internal interface IMetadataEncoder
    : IDisposable
{
    void AddExifPropertyItem(ExifPropertyItem propertyItem);

    void AddIptcPropertyItem(IptcPropertyItem propertyItem);

    void SetXmpPacket(XmpPacket xmpPacket);

    void AddCustomPropertyItem(CustomPropertyItem propertyItem);

    void Commit();
}
