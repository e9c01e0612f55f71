using System;

namespace PaintDotNet.Imaging;

internal sealed partial class HeifHdrCicpMetadataDecoder
{
    /// <summary>
    /// WIC's HEIF HDR metadata block (GUID_MetadataFormatHeifHDR of wincodecsdk.h).
    /// </summary>
    private static MetadataFormat HeifHdrMetadataFormat => new MetadataFormat(new Guid(0x568b8d8au, 0x1e65, 0x438c, 0x89, 0x68, 0xd6, 0x0e, 0x10, 0x12, 0xbe, 0xb9));

    /// <summary>
    /// Only frame 0 is examined; the first HEIF HDR block that gives a content light level, and
    /// the first that gives a mastering display, win. HEIF's HDR block carries no CICP colour
    /// space, and whether the image is HDR is left open.
    /// </summary>
    public bool TryGetHdrCicpMetadata(out HdrCicpMetadata metadata)
    {
        metadata = default;

        if (this.source is null || this.source.Frames.Count < 1)
        {
            return false;
        }

        using IMetadataBlockReader? blockReader = this.source.Frames[0].TryCreateRef<IMetadataBlockReader>();
        if (blockReader is null)
        {
            return false;
        }

        ContentLightLevel? clli = null;
        MasteringDisplayColorVolume? mdcv = null;

        foreach (IMetadataReader reader in blockReader.EnumerateReaders())
        {
            using (reader)
            {
                if (reader.MetadataFormat == HeifHdrMetadataFormat)
                {
                    clli ??= TryReadContentLightLevel(reader);
                    mdcv ??= TryReadMasteringDisplay(reader);
                }
            }
        }

        metadata = new HdrCicpMetadata(null, null, clli, mdcv);
        return !metadata.IsEmpty;
    }
}
