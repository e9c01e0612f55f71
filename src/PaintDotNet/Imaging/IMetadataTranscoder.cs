/*
 * Creates metadata decoders and encoders for one image format. The raw-stream variants return null
 * by default, so implementers need not support them.
 */
using System.IO;

namespace PaintDotNet.Imaging;

internal interface IMetadataTranscoder
{
    IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);

    IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream) => null;

    IMetadataEncoder CreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);

    IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream) => null;
}
