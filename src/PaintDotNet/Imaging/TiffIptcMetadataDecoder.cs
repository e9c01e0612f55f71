using System.Collections.Generic;
using System.Linq;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    internal sealed class TiffIptcMetadataDecoder
        : IptcMetadataDecoder
    {
        public TiffIptcMetadataDecoder(IBitmapDecoder source)
            : base(source)
        {
        }

        /// <summary>
        /// Yields the IPTC items of the first frame only. It yields nothing when that frame has no
        /// metadata block reader or no /ifd reader.
        /// </summary>
        public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            using IMetadataBlockReader source = Decoder.Frames[0].TryCreateRef<IMetadataBlockReader>();
            if (source is not null)
            {
                using IMetadataReader ifdReader = source.EnumerateReaders().FirstOrDefault(r => r.Path.IsEqualTo("/ifd"));
                if (ifdReader is not null)
                {
                    // Tracks whether the /iptc reader held any entries, so the /irb fallback
                    // runs only when it was absent or empty.
                    bool found = false;
                    using IMetadataReader iptcReader = ifdReader.FindReaders(r => r.Path.IsEqualTo("/iptc")).FirstOrDefault();
                    if (iptcReader is not null)
                    {
                        // An existing but empty /iptc reader counts as not found, so the IRB
                        // path is still tried.
                        found = iptcReader.Count > 0;
                        foreach (IptcPropertyItem item in EnumerateIptcMetadataReaderItems(iptcReader))
                        {
                            yield return item;
                        }
                    }

                    // Fallback path: the IPTC block is looked for inside the image resource block.
                    // Items come from at most one of the two paths.
                    if (!found)
                    {
                        using IMetadataReader irbReader = ifdReader.FindReaders(r => r.Path.IsEqualTo("/irb")).FirstOrDefault();
                        if (irbReader is not null)
                        {
                            using IMetadataReader irbIptcReader = TryGetIptcReaderFromIrb(irbReader);
                            if (irbIptcReader is not null)
                            {
                                foreach (IptcPropertyItem item in EnumerateIptcMetadataReaderItems(irbIptcReader))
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
