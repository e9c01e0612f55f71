/*
 * Writes IPTC items for a TIFF file into frame 0's /ifd metadata writer. The base class does the
 * writing, and this class passes the ID of the IPTC-NAA EXIF tag to it.
 */
using System.Collections.Generic;
using System.Linq;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed class TiffIptcMetadataEncoder
        : IptcMetadataEncoder
    {
        public TiffIptcMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        /// <summary>
        /// Throws if frame 0 has no /ifd writer, because First() is used rather than
        /// FirstOrDefault().
        /// </summary>
        public override void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems)
        {
            using IMetadataBlockWriter source = Frame0.CreateRef<IMetadataBlockWriter>();
            using IMetadataWriter app13Writer = source.FindWriters(writer => writer.Path.IsEqualTo("/ifd"))
                .First();

            int itemCount = ExifPropertyKeys.Image.IPTCNAA.Path.TagID;
            WriteIptcPropertyItems(iptcPropertyItems, app13Writer, itemCount);
        }
    }
}
