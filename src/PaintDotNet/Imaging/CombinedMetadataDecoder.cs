/*
 * Merges several metadata decoders into one. Null decoders are dropped once, at construction.
 * Single-valued queries (HDR CICP and XMP) take the first decoder in order that yields a value.
 * List queries (EXIF, IPTC and custom items) join every decoder's items in decoder order.
 */
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.Collections;

namespace PaintDotNet.Imaging;

internal sealed class CombinedMetadataDecoder
    : Disposable,
      IMetadataDecoder
{
    private readonly IMetadataDecoder[] decoders;

    public CombinedMetadataDecoder(IEnumerable<IMetadataDecoder> decoders)
    {
        // Nulls are removed here so the queries below can call each decoder without checks, and
        // the array fixes the order in which decoders are asked.
        this.decoders = decoders.Where(d => d is not null).ToArray();
    }

    public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
    {
        foreach (var decoder in decoders)
        {
            // First match wins, so a decoder earlier in the sequence takes precedence over later
            // ones for the same image.
            if (decoder.TryGetHdrCicpMetadata(out metadata))
            {
                return true;
            }
        }

        // Reached when there are no decoders or none has CICP data.
        metadata = default;
        return false;
    }

    public IEnumerable<ExifPropertyItem> GetExifPropertyItems()
    {
        return decoders
            .Select(d => d.GetExifPropertyItems())
            .SelectMany();
    }

    public IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
    {
        return decoders
            .Select(d => d.GetIptcPropertyItems())
            .SelectMany();
    }

    public XmpPacket? TryGetXmpPacket()
    {
        return decoders
            .Select(d => d.TryGetXmpPacket())
            .Where(x => x is not null)
            .FirstOrDefault();
    }

    public IEnumerable<CustomPropertyItem> GetCustomPropertyItems()
    {
        return decoders
            .Select(d => d.GetCustomPropertyItems())
            .SelectMany();
    }
}
