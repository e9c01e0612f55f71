/*
 * Chooses metadata decoders and encoders for BMP files. Decoder-based metadata is never read, and
 * the frame encoder path always gets a NullMetadataEncoder. Only when color profiles are enabled
 * are raw stream-level decoders and encoders created, and those handle the embedded color profile.
 */
using System.IO;

namespace PaintDotNet.Imaging;

internal sealed class BmpMetadataTranscoder : MetadataTranscoder
{
    private readonly bool enableColorProfiles;

    /// <summary>
    /// Profiles are off unless requested, so by default both raw factory methods return null.
    /// </summary>
    public BmpMetadataTranscoder(bool enableColorProfiles = false)
    {
        this.enableColorProfiles = enableColorProfiles;
    }

    public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
    {
        return null;
    }

    public override IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream)
    {
        return enableColorProfiles
            ? new BmpRawMetadataDecoder(stream)
            : null;
    }

    public override IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
    {
        return new NullMetadataEncoder(target, frame0);
    }

    public override IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream)
    {
        return enableColorProfiles
            ? new BmpRawMetadataEncoder(stream)
            : null;
    }
}
