using PaintDotNet.Imaging;
using PaintDotNet.Imaging.Png;

namespace PaintDotNet.Data
{
    internal sealed partial class PngXmpDecoder
    {
        /// <summary>
        /// The packet of an iTXt chunk whose keyword marks it as XMP; null for any other block. The
        /// chunk is read as the PNG metadata decoder reads it.
        /// </summary>
        private static XmpPacket? TryGetXmpPacket(IMetadataReader reader)
        {
            return PngXmpMetadataDecoder.TryGetXmpPacket(reader);
        }
    }
}
