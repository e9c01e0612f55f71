/*
 * Writes IPTC property items into the IFD0 of frame 0 of a TIFF encoder, keyed by the IPTC-NAA
 * EXIF tag ID.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class TiffIptcEncoder
        : IptcEncoder
    {
        public TiffIptcEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems)
        {
            using var mbw = this.Frame0.CreateRef<IMetadataBlockWriter>();
            // First throws if the frame's block writer has no IFD writer.
            using var ifd0Writer = mbw.FindWriters(static w => w.Format == MetadataFormats.ExifIfd.Ifd).First();

            int iptcTagID = ExifPropertyKeys.Image.IPTCNAA.Path.TagID;
            // The tag ID is passed on as a boxed object key.
            object prop = iptcTagID;
            this.WriteIptcPropertyItems(iptcPropertyItems, ifd0Writer, prop);
        }
    }
}
