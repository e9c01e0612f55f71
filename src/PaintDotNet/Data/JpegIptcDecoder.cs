/*
 * Reads the IPTC property items embedded in a JPEG's metadata. It walks the first frame's metadata
 * block reader to the first APP13 reader, then to the IRB reader, and from there to the IPTC
 * reader. The items themselves come from the base class's IPTC enumeration. Every reader opened
 * along the way is disposed by a using block.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PaintDotNet.Data
{
    internal sealed class JpegIptcDecoder
        : IptcDecoder
    {
        /// <summary>
        /// The decoder handed to the base is read back through Decoder each time items are
        /// enumerated.
        /// </summary>
        public JpegIptcDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Lazy iterator: readers stay open until enumeration ends or is disposed; no APP13 block,
        /// IRB or IPTC item yields an empty sequence.
        /// </summary>
        public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            using
            (
                IMetadataBlockReader? blocks =
                    this.Decoder
                        .Frames[0]
                        .TryCreateRef<IMetadataBlockReader>()
            )
            {
                // Only Frames[0] is inspected, and a frame without a block reader yields nothing.
                if (blocks is not null)
                {
                    using
                    (
                        IMetadataReader? app13Reader =
                            blocks.EnumerateReaders()
                                  .FirstOrDefault(mr => mr.IsMetadataVendor(VendorIDs.MicrosoftBuiltIn, MetadataFormats.App13))
                    )
                    using
                    (
                        IMetadataReader? iptcReader = JpegIptcDecoder.TryGetIptcReaderFromApp13(app13Reader)
                    )
                    {
                        if (iptcReader is not null)
                        {
                            // Items are yielded while the block, APP13 and IPTC readers are still
                            // open, so a caller that stops early disposes them through the
                            // iterator.
                            foreach (IptcPropertyItem i in IptcDecoder.EnumerateIptcMetadataReaderItems(iptcReader))
                            {
                                yield return i;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// JPEG nests IPTC as APP13, then an IRB, then the IPTC item; null at any level returns
        /// null.
        /// </summary>
        private static IMetadataReader? TryGetIptcReaderFromApp13(IMetadataReader? app13Reader)
        {
            // Starting at null makes a missing APP13 reader return null.
            IMetadataReader? iptcReader = null;

            if (app13Reader is not null)
            {
                using
                (
                    IMetadataReader? resourceBlockReader =
                        app13Reader.FindReaders(mr => mr.IsMetadataVendor(VendorIDs.MicrosoftBuiltIn, MetadataFormats.Irb))
                                   .FirstOrDefault()
                )
                {
                    // The IRB reader is disposed on leaving this block, and only the returned IPTC
                    // reader passes to the caller, who owns it.
                    iptcReader = IptcDecoder.TryGetIptcReaderFromIrb(resourceBlockReader);
                }
            }

            return iptcReader;
        }
    }
}
