/*
 * Base for per-format metadata factories. The raw-stream decoder and encoder default to null, and
 * each subclass must say how to build decoders and encoders bound to bitmap codecs.
 */
using System.IO;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class MetadataTranscoder
        : IMetadataTranscoder
    {
        protected MetadataTranscoder()
        {
        }

        public virtual IMetadataDecoder? TryCreateRawMetadataDecoder(Stream stream)
        {
            return null;
        }

        public virtual IMetadataEncoder? TryCreateRawMetadataEncoder(Stream stream)
        {
            return null;
        }

        public abstract IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source);

        public abstract IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0);
    }
}
