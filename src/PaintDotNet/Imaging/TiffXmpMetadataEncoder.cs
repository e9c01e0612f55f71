/*
 * Stores an XMP packet in a TIFF file by writing it as a single tag value on frame 0's /ifd
 * writer.
 */
using System.Linq;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed class TiffXmpMetadataEncoder
        : XmpMetadataEncoder
    {
        public TiffXmpMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        /// <summary>
        /// Throws if frame 0 has no /ifd writer, because First() is used.
        /// </summary>
        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            using IMetadataBlockWriter source = Frame0.CreateRef<IMetadataBlockWriter>();
            using IMetadataWriter ifdWriter = source.FindWriters(writer => writer.Path.IsEqualTo("/ifd"))
                .First();

            using IMetadataWriter xmpTagValue = xmpPacket.ToMetadataWriter();
            // 700 is the TIFF tag number that holds an embedded XMP packet.
            int tagId = 700;
            ifdWriter.SetValue(null, tagId, xmpTagValue);
        }
    }
}
