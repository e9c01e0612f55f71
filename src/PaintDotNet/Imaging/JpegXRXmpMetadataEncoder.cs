using System.Linq;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed class JpegXRXmpMetadataEncoder
        : XmpMetadataEncoder
    {
        public JpegXRXmpMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            // The frame is queried for its metadata block writer to reach the IFD writer, whose tag
            // 700 holds the XMP packet.
            using var blockWriter = Frame0.CreateRef<IMetadataBlockWriter>();
            // First throws if the frame exposes no IFD writer.
            using var xmpWriter = blockWriter.FindWriters(w => w.MetadataFormat == MetadataFormats.Ifd).First();

            using var xmpPacketWriter = xmpPacket.ToMetadataWriter();
            // The packet is stored under the numeric key 700 with a null schema argument.
            xmpWriter.SetValue(null, 700, xmpPacketWriter);
        }
    }
}
