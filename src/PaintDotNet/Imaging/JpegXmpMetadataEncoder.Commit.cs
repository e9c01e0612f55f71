using System.IO;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed partial class JpegXmpMetadataEncoder
    {
        /// <summary>
        /// Each APP1 segment (the standard packet, then any extended ones) becomes a metadata block
        /// of frame 0: the segment's bytes, marker included, are read back by the JPEG container's
        /// own handlers, and a writer made from that reader is added to the frame in order.
        /// </summary>
        public override void CommitXmpPacket(XmpPacket xmpPacket)
        {
            using IMetadataBlockWriter frame0Blocks = Frame0.CreateRef<IMetadataBlockWriter>();

            foreach (byte[] app1Segment in CreateApp1XmpChunksForXmpPacket(xmpPacket))
            {
                using var segmentStream = new MemoryStream(app1Segment, writable: false);
                using IMetadataReader segmentReader = Factory.CreateMetadataReaderFromContainer(segmentStream, ContainerFormats.Jpeg, VendorIDs.Microsoft);
                using IMetadataWriter segmentWriter = Factory.CreateMetadataWriterFromReader(segmentReader, VendorIDs.Microsoft);
                frame0Blocks.AddWriter(segmentWriter);
            }
        }
    }
}
