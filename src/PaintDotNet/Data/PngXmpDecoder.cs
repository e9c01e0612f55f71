/*
 * Looks for an XMP packet in a PNG's first frame by trying each metadata block reader of that
 * frame in turn and returning the first packet found. ValueAsString turns a value given as a char
 * array or a string into a string, and returns null for any other type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed partial class PngXmpDecoder
        : Disposable, IXmpDecoder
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
            // Needs at least one frame. If the frame doesn't expose IMetadataBlockReader, the
            // result is null; the using releases the reader ref even on an early return from the
            // loop.
            using (var frameMetaReader = this.source.Frames[0].TryCreateRef<IMetadataBlockReader>())
            {
                if (frameMetaReader is not null)
                {
                    var readers = frameMetaReader.EnumerateReaders();

                    foreach (var reader in readers)
                    {
                        // The first non-null packet wins, and later readers aren't consulted.
                        var packet = TryGetXmpPacket(reader);

                        if (packet is not null)
                        {
                            return packet;
                        }
                    }
                }

                return null;
            }
        }

        private static string? ValueAsString(object? value)
        {
            if (value is char[] charArray)
            {
                return new string(charArray);
            }
            else if (value is string valueString)
            {
                return valueString;
            }
            else
            {
                return null;
            }
        }
    }
}
