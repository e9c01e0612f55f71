/*
 * Reads IPTC property items from frame 0 of a TIFF decoder. The first metadata reader that is not
 * codec-originated is taken as the EXIF root, and its first such child as IFD0. IPTC items are
 * read from IFD0, and only when IFD0 is missing or empty does the code fall back to an IRB child
 * that holds an IPTC block.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Data
{
    internal sealed class TiffIptcDecoder
        : IptcDecoder
    {
        public TiffIptcDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Being an iterator, the body runs lazily as the caller enumerates, and the using readers
        /// stay open until enumeration ends or the enumerator is disposed.
        /// </summary>
        public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            var frame0 = this.Decoder.Frames[0];
            using var mbr = frame0.TryCreateRef<IMetadataBlockReader>();
            if (mbr is not null)
            {
                static bool IsNotCodecOriginated(IMetadataReader reader) => reader.Format != MetadataFormats.ImageWriter;

                using var exifReader = mbr.EnumerateReaders().FirstOrDefault(IsNotCodecOriginated);

                if (exifReader is not null)
                {
                    bool ifd0MaybeHasIptc = false;

                    using var ifd0Reader = exifReader.FindReaders(IsNotCodecOriginated).FirstOrDefault();
                    if (ifd0Reader is not null)
                    {
                        // Any entry in IFD0 disables the IRB fallback, even if none of those
                        // entries yields an IPTC item; for example, an IFD0 with 5 entries and no
                        // IPTC data gives an empty result.
                        ifd0MaybeHasIptc = ifd0Reader.Count > 0;

                        foreach (var item in IptcDecoder.EnumerateIptcMetadataReaderItems(ifd0Reader))
                        {
                            yield return item;
                        }
                    }

                    if (!ifd0MaybeHasIptc)
                    {
                        // Look for the child reader whose format is IRB, skipping codec-originated ones.
                        using var irbReader = exifReader.FindReaders(r => IsNotCodecOriginated(r) && r.Format == MetadataFormats.Irb).FirstOrDefault();
                        if (irbReader is not null)
                        {
                            using var irbIptcReader = IptcDecoder.TryGetIptcReaderFromIrb(irbReader);
                            if (irbIptcReader is not null)
                            {
                                foreach (var item in IptcDecoder.EnumerateIptcMetadataReaderItems(irbIptcReader))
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
