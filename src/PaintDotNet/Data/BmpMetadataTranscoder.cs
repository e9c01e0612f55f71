/*
 * Hands out BMP metadata handlers that work on the raw file stream only; the codec-object variants
 * always return null, so BMP color handling goes through the stream-based decoder and encoder.
 */
using System.IO;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Data;

internal sealed class BmpMetadataTranscoder : MetadataTranscoder
{
    /// <summary>
    /// When false, every factory method returns null, so no BMP metadata is read or written.
    /// </summary>
    private readonly bool enableColorProfiles;

    public BmpMetadataTranscoder(bool enableColorProfiles)
    {
        this.enableColorProfiles = enableColorProfiles;
    }

    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return null;
    }

    public override IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream)
    {
        return this.enableColorProfiles
            ? new BmpRawMetadataDecoder(stream)
            : null;
    }

    public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        return null;
    }

    public override IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream)
    {
        return this.enableColorProfiles
            ? new BmpRawMetadataEncoder(stream)
            : null;
    }
}
