/*
 * Writes an XMP packet into a TIFF by storing it in the first TIFF IFD writer of the first frame's
 * metadata.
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
            using (var metadataBlockWriter = Frame0.CreateRef<IMetadataBlockWriter>())
            {
                // First() throws if the frame's metadata has no ITiffIfdWriter.
                using (var tiffIfdWriter = metadataBlockWriter.FindWriters(b => b is ITiffIfdWriter).First())
                {
                    using (var writer = xmpPacket.ToMetadataWriter())
                    {
                        // The packet's writer is stored under tag 0x02bc of that IFD.
                        tiffIfdWriter.SetValue(null, 0x02bc, writer);
                    }
                }
            }
        }
    }
}
