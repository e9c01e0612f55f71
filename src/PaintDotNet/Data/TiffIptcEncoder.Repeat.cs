/*
 * Writes IPTC property items into the first frame of a TIFF, storing them under the EXIF IPTCNAA
 * tag through that frame's TIFF IFD metadata writer.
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
            using (IMetadataBlockWriter frame0 = Frame0.CreateRef<IMetadataBlockWriter>())
            {
                // Takes the first writer whose format is TIFF IFD; First throws if the frame has
                // none.
                using (IMetadataWriter app13Writer = frame0.FindWriters(w => w.Format == MetadataFormats.Tiff_Ifd).First())
                {
                    int tagId = ExifPropertyKeys.Image.IPTCNAA.Path.TagID;
                    WriteIptcPropertyItems(iptcPropertyItems, app13Writer, tagId);
                }
            }
        }
    }
}
