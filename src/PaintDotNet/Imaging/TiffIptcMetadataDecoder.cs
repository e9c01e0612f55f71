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
        /// metadata block reader or no /app13 reader.
        /// </summary>
        public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
        {
            using IMetadataBlockReader source = Decoder.Frames[0].TryCreateRef<IMetadataBlockReader>();
            if (source is not null)
            {
                using IMetadataReader app13Reader = source.EnumerateReaders().FirstOrDefault(r => r.Path.IsEqualTo("/app13"));
                if (app13Reader is not null)
                {
                    // Tracks whether the /8bimiptc reader held any entries, so the /irb fallback
                    // runs only when it was absent or empty.
                    bool found = false;
                    using IMetadataReader irb8bimReader = app13Reader.FindReaders(r => r.Path.IsEqualTo("/8bimiptc")).FirstOrDefault();
                    if (irb8bimReader is not null)
                    {
                        // An existing but empty /8bimiptc reader counts as not found, so the IRB
                        // path is still tried.
                        found = irb8bimReader.Count > 0;
                        foreach (IptcPropertyItem item in EnumerateIptcMetadataReaderItems(irb8bimReader))
                        {
                            yield return item;
                        }
                    }

                    // Fallback path: the IPTC block is looked for inside the image resource block.
                    // Items come from at most one of the two paths.
                    if (!found)
                    {
                        using IMetadataReader irbReader = app13Reader.FindReaders(r => r.Path.IsEqualTo("/irb")).FirstOrDefault();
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
