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
            // The frame is queried for its metadata block writer to reach the XMP writer directly.
            using var blockWriter = ((IObjectRef)this.Frame0).CreateRef<IMetadataBlockWriter>();
            // First throws if the frame exposes no writer of that XMP format.
            using var xmpWriter = blockWriter.FindWriters(w => w.MetadataFormat == MetadataFormatIdentifiers.XmpApp1Jpeg).First();

            using var xmpPacketWriter = xmpPacket.ToMetadataWriter();
            // The packet is stored under the numeric key 700 with a null schema argument.
            xmpWriter.SetValue((object?)null, (object)700, (object)xmpPacketWriter);
        }
    }
}
