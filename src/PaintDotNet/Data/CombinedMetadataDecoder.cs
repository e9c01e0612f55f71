/*
 * Merges several optional metadata decoders into one. Null entries are dropped, EXIF and IPTC
 * items are concatenated in decoder order, and XMP comes from the first decoder that has a packet.
 */
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data;

internal sealed class CombinedMetadataDecoder
    : Disposable,
      IMetadataDecoder
{
    private readonly IMetadataDecoder[] decoders;

    public CombinedMetadataDecoder(IEnumerable<IMetadataDecoder?> decoders)
    {
        this.decoders = decoders
            .Where(d => d is not null)
            .ToArray()!;
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        return this.decoders
            .Select(d => d.GetExifPropertyItems())
            .SelectMany();
    }

    public IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
    {
        return this.decoders
            .Select(d => d.GetIptcPropertyItems())
            .SelectMany();
    }

    public XmpPacket? TryGetXmpPacket()
    {
        // FirstOrDefault stops at the first non-null packet, so the decoders after it are not
        // asked.
        return this.decoders
            .Select(d => d.TryGetXmpPacket())
            .Where(x => x is not null)
            .FirstOrDefault();
    }
}
