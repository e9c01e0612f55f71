/*
 * Reads IPTC metadata from the first frame of a JPEG. It scans that frame's metadata blocks for
 * one whose chain /irb → /8bimiptc → /iptc exists, then yields that reader's items lazily through
 * the base helpers. The block reader and the matching readers stay open until enumeration ends or
 * the enumerator is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

internal sealed class JpegIptcMetadataDecoder(IBitmapDecoder source)
    : IptcMetadataDecoder(source)
{
    public override IEnumerable<IptcPropertyItem> GetIptcPropertyItems()
    {
        // Only frame 0 is searched for IPTC data.
        IBitmapFrameDecode frame0 = this.Decoder.Frames[0];
        using IMetadataBlockReader? blockReader = frame0.TryCreateRef<IMetadataBlockReader>();

        if (blockReader is not null)
        {
            IMetadataReader? app13Reader = null;
            IMetadataReader? foundIptcReader = null;
            // Blocks are tried in order, and the first one that yields an IPTC reader wins. Each
            // block that doesn't match is disposed right away. The matching block is kept alive,
            // and the using declarations below dispose it together with its IPTC reader.
            foreach (IMetadataReader reader in blockReader.EnumerateReaders())
            {
                foundIptcReader = TryGetIptcReaderFromApp13(reader);
                if (foundIptcReader is not null)
                {
                    app13Reader = reader;
                    break;
                }

                reader.Dispose();
            }

            using IMetadataReader? exifReader = app13Reader;

            using IMetadataReader? iptcReader = foundIptcReader;
            if (iptcReader is null)
            {
                yield break;
            }

            // Items are re-yielded one at a time, so the readers above stay open while the caller
            // iterates.
            IEnumerable<IptcPropertyItem> tags = EnumerateIptcMetadataReaderItems(iptcReader);

            foreach (IptcPropertyItem tag in tags)
            {
                yield return tag;
            }
        }
    }

    /// <summary>
    /// Finds the first "/irb" child of the given block and passes it to TryGetIptcReaderFromIrb.
    /// The IRB reader is disposed here, and a null block gives null.
    /// </summary>
    private static IMetadataReader? TryGetIptcReaderFromApp13(IMetadataReader? app13Reader)
    {
        IMetadataReader? iptcReader = null;

        if (app13Reader is not null)
        {
            using IMetadataReader? irbReader = app13Reader.FindReaders(m => m.Name == "/irb").FirstOrDefault();

            iptcReader = TryGetIptcReaderFromIrb(irbReader);
        }

        return iptcReader;
    }
}
