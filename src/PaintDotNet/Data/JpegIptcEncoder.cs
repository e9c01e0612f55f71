/*
 * Stores IPTC in JPEG through three nested writers. The items go into an IPTC writer, that writer
 * becomes resource 0x0404 of an IRB writer, and the IRB writer is set at index 0 of an APP13 block
 * on frame 0. An existing APP13 block is reused; otherwise a new one is created and added.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class JpegIptcEncoder
        : IptcEncoder
    {
        public JpegIptcEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        public override void CommitIptcPropertyItems(IReadOnlyList<IptcPropertyItem> iptcPropertyItems)
        {
            using (IMetadataWriter irbWriter = this.Factory.CreateMetadataWriter(MetadataFormats.Irb, VendorIDs.MicrosoftBuiltIn)) // irb:
            using (IMetadataWriter iptcWriter = this.Factory.CreateMetadataWriter(MetadataFormats._8bimIptc, VendorIDs.MicrosoftBuiltIn)) // iptc:
            {
                this.WriteIptcPropertyItems(iptcPropertyItems, iptcWriter, "iptc"); // iptc:

                irbWriter.SetValue(0x3842494D0404UL, iptcWriter); // "8BIM" resource 0x0404

                IMetadataWriter? app13Writer = null;

                try
                {
                    using (IMetadataBlockWriter app1Blocks = this.Frame0.CreateRef<IMetadataBlockWriter>())
                    {
                        app13Writer =
                            app1Blocks.FindWriters(mw => mw.IsMetadataVendor(VendorIDs.MicrosoftBuiltIn, MetadataFormats.App13))
                                      .FirstOrDefault();

                        // When an APP13 block already exists, its index 0 is overwritten with the
                        // new IRB and the method returns early. The finally block still disposes
                        // the found writer.
                        if (app13Writer is not null)
                        {
                            app13Writer.SetValue(0x0, irbWriter);
                            return;
                        }

                        // The new APP13 block is filled before it is added to frame 0's blocks,
                        // and the finally block releases this method's reference to it.
                        app13Writer = this.Factory.CreateMetadataWriter(MetadataFormats.App13, VendorIDs.MicrosoftBuiltIn);
                        app13Writer.SetValue(0x0, irbWriter);
                        app1Blocks.AddWriter(app13Writer);
                    }
                }
                finally
                {
                    app13Writer?.Dispose();
                }
            }
        }
    }
}
