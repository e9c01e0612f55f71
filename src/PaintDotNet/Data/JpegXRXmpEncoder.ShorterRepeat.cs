using System.Linq;
using PaintDotNet.Imaging;
#nullable enable

namespace PaintDotNet.Data
{
    internal sealed class JpegXRXmpEncoder
        : XmpEncoder
    {
        public JpegXRXmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        /// <summary>
        /// Stores the packet as tag 700 in the frame's IFD block. First() throws when the frame has
        /// no block whose format is IFD.
        /// </summary>
        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            // See https://learn.microsoft.com/en-us/windows/win32/wic/-wic-native-image-format-metadata-queries#xmp-1 for more info.
            using var blockWriter = this.Frame0.CreateRef<IMetadataBlockWriter>();
            // Despite the variable name, this is the IFD block writer.
            using var exifBlockWriter = blockWriter.FindWriters(w => w.MetadataFormat == MetadataFormats.Ifd).First();
            using var writer = xmpPacket.ToMetadataWriter();
            exifBlockWriter.SetValue(null, 700, writer);
        }
    }
}
