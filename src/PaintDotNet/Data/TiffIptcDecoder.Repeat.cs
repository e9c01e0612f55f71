/*
 * Reads IPTC items from a TIFF's first frame. It first looks for the reader at /ifd/{ushort=33723}
 * under the /ifd block. Only if that reader is missing or empty does it fall back to tag 34377,
 * pulling an IPTC reader out of its image resource block with TryGetIptcReaderFromIrb. Items are
 * produced lazily, and the reader refs are disposed when the enumerator is disposed.
 */
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class TiffIptcDecoder : IptcDecoder
    {
        public TiffIptcDecoder(IBitmapDecoder source) : base(source)
        {
        }

        public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            // If the frame has no block reader or no /ifd reader, the sequence is empty.
            using (var frameMeta = this.Decoder.Frames[0].TryCreateRef<IMetadataBlockReader>())
            {
                if (frameMeta is not null)
                {
                    using var tiffMeta = frameMeta.EnumerateReaders().FirstOrDefault(meta =>
                        meta.Location == "/ifd");

                    if (tiffMeta is not null)
                    {
                        var iptcMetaItemEnumerated = false;

                        using var iptcMeta = tiffMeta
                            .FindReaders(meta => meta.Location == "/ifd/{ushort=33723}")
                            .FirstOrDefault();

                        if (iptcMeta is not null)
                        {
                            // The fallback depends on Count, not on what was yielded: a reader
                            // with Count of 1 blocks the fallback even if that entry yields no
                            // items.
                            iptcMetaItemEnumerated = iptcMeta.Count > 0;

                            foreach (var item in EnumerateIptcMetadataReaderItems(iptcMeta))
                            {
                                yield return item;
                            }
                        }

                        // If there were no IPTC meta items found in IFD, then attempt to find the IPTC data as it was
                        // originally saved (e.g. with Photoshop) as an "8BIM 0x0404" IRB (Image Resource Block), which
                        // is buried in property [tag] 34377, [type] 1 (byte).
                        if (!iptcMetaItemEnumerated)
                        {
                            using var photoshopMeta = tiffMeta
                                .FindReaders(meta => meta.Location == "/ifd/{ushort=34377}")
                                .FirstOrDefault();

                            if (photoshopMeta is not null)
                            {
                                using var iptcMetaReader = TryGetIptcReaderFromIrb(photoshopMeta);

                                if (iptcMetaReader is not null)
                                {
                                    foreach (var item in EnumerateIptcMetadataReaderItems(iptcMetaReader))
                                    {
                                        yield return item;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
