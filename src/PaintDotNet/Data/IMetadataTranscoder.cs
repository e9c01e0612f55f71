/*
 * Declares how a format creates metadata decoders and encoders from bitmap codecs or from raw
 * streams. The stream-based members return null unless an implementer overrides them.
 */
using PaintDotNet.Imaging;
using System.IO;

namespace PaintDotNet.Data
{
    internal interface IMetadataTranscoder
    {
        IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);
        IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);
        IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream) => null;
        IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream) => null;
    }
}
