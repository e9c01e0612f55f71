/*
 * Reads an XMP packet from the first frame of a PNG bitmap decoder. The constructor takes its own
 * reference to the decoder, which Dispose releases. TryGetXmpPacket asks frame 0 for a metadata
 * block reader and passes each of its readers in turn to a per-reader overload, returning the
 * first packet found or null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed partial class PngXmpDecoder
        : Disposable,
          IXmpDecoder
    {
        private IBitmapDecoder source;

        public PngXmpDecoder(IBitmapDecoder source)
        {
            this.source = source.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        public XmpPacket? TryGetXmpPacket()
        {
            // If frame 0 offers no metadata block reader, the loop is skipped and the method
            // returns null; the using releases the block reader even when a packet is returned
            // early from inside the loop.
            using (var mbr = this.source.Frames[0].TryCreateRef<IMetadataBlockReader>())
            {
                if (mbr is not null)
                {
                    foreach (var reader in mbr.EnumerateReaders())
                    {
                        var xmpPacket = TryGetXmpPacket(reader);
                        if (xmpPacket is not null)
                        {
                            return xmpPacket;
                        }
                    }
                }
            }

            return null;
        }

        private static string? ValueAsString(object? value)
        {
            string? stringValue;

            if (value is char[] charArray)
            {
                stringValue = new string(charArray);
            }
            else if (value is string @string)
            {
                stringValue = @string;
            }
            else
            {
                stringValue = null;
            }

            return stringValue;
        }
    }
}
