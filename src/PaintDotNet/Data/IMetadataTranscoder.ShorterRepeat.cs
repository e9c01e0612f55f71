/*
 * Creates a metadata decoder from a bitmap decoder, or an encoder from a bitmap encoder plus a
 * frame encoder; either result may be null.
 */
using PaintDotNet.Imaging;

#nullable enable

namespace PaintDotNet.Data
{
    internal interface IMetadataTranscoder
    {
        IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);
        IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);
    }
}
