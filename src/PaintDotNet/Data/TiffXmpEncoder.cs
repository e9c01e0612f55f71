/*
 * Stores an XMP packet in the IFD0 of frame 0 of a TIFF encoder, as a nested metadata writer set
 * under tag 700.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class TiffXmpEncoder
        : XmpEncoder
    {
        public TiffXmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            using var mbw = this.Frame0.CreateRef<IMetadataBlockWriter>();
            // First throws when frame 0 has no IFD writer, so the packet is never written anywhere
            // else.
            using var ifd0Writer = mbw.FindWriters(static w => w.Format == MetadataFormats.ExifIfd.Ifd).First();
            using var xmpWriter = xmpPacket.ToMetadataWriter();
            ifd0Writer.SetValue(null!, 700, xmpWriter);
        }
    }
}
