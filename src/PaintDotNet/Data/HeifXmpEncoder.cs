/*
 * Writes an XMP packet for HEIF by converting it into a metadata writer and adding that writer as
 * a block on frame 0.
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

        /// <summary>
        /// Both the block writer reference and the packet writer are disposed once the packet has
        /// been added.
        /// </summary>
        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            using (IMetadataBlockWriter frame0Blocks = this.Frame0.CreateRef<IMetadataBlockWriter>())
            using (IMetadataWriter? packetWriter = xmpPacket.ToMetadataWriter())
            {
                frame0Blocks.AddWriter(packetWriter);
            }
        }
    }
}
