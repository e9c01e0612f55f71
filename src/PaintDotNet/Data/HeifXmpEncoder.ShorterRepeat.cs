/*
 * Writes an XMP packet into a HEIF image by adding the packet's metadata writer to the first
 * frame's metadata block writer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class HeifXmpEncoder
        : XmpEncoder
    {
        public HeifXmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            // Both references are disposed when this scope ends, right after the writer is added.
            using (var block = Frame0.CreateRef<IMetadataBlockWriter>())
            using (var xmpWriter = xmpPacket.ToMetadataWriter())
            {
                block.AddWriter(xmpWriter);
            }
        }
    }
}
