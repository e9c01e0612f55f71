/*
 * Factory for a format's metadata decoders and encoders: the decoder may be null when none
 * applies, an encoder is always required, and the stream-based raw variants return null unless
 * overridden.
 */
using System.IO;

namespace PaintDotNet.Imaging;

internal abstract partial class MetadataTranscoder
    : IMetadataTranscoder
{
    public abstract IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);
    public abstract IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);

    public virtual IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream) => null;
    public virtual IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream) => null;
}
