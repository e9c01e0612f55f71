using PaintDotNet.ComponentModel;
using System.IO;
using System.Text;

namespace PaintDotNet.Imaging;

/// <summary>
/// Reading a packet from, and writing it to, the imaging factory's XMP metadata blocks, which
/// persist the packet's text as it stands in the file.
/// </summary>
public sealed partial class XmpPacket
{
    /// <summary>
    /// Reads the packet held by an XMP metadata reader; null if the reader holds another format
    /// or its content is not an XMP document.
    /// </summary>
    public static XmpPacket? TryLoad(IMetadataReader reader)
    {
        ArgumentNullException.ThrowIfNull(reader);

        if (reader.MetadataFormat != MetadataFormats.XMP)
        {
            return null;
        }

        using IMetadataPersistStream? persistStream = reader.TryCreateRef<IMetadataPersistStream>();
        if (persistStream is null)
        {
            return null;
        }

        using MemoryStream stream = new MemoryStream();
        persistStream.SaveEx(stream, MetadataPersistOptions.Default, clearDirty: false);
        return TryLoad(stream.GetBuffer().AsSpan(0, checked((int)stream.Length)));
    }

    /// <summary>
    /// A new XMP metadata writer holding this packet, to be added to an encoder's metadata. A
    /// packet read without a wrapper is written as a writable one.
    /// </summary>
    public IMetadataWriter ToMetadataWriter()
    {
        XmpPacketWrapperType wrapperType = this.PacketType == XmpPacketWrapperType.None
            ? XmpPacketWrapperType.Writable
            : this.PacketType;
        byte[] bytes = Encoding.UTF8.GetBytes(ToString(wrapperType));

        using IImagingComponentFactory factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        IMetadataWriter writer = factory.CreateMetadataWriter(MetadataFormats.XMP);
        try
        {
            using IMetadataPersistStream persistStream = writer.CreateRef<IMetadataPersistStream>();
            using MemoryStream stream = new MemoryStream(bytes, writable: false);
            persistStream.LoadEx(stream, null, MetadataPersistOptions.Default);
            return writer;
        }
        catch
        {
            writer.Dispose();
            throw;
        }
    }
}
