/*
 * Read-only view of an XMP metadata section that passes its packet and cloning through to the
 * inner section.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes
{
    internal sealed class ReadOnlyFileTypeXmpMetadataWrapper
        : ReadOnlyFileTypeMetadataSectionWrapper<IReadOnlyFileTypeXmpMetadata>
        , IReadOnlyFileTypeXmpMetadata
    {
        public ReadOnlyFileTypeXmpMetadataWrapper(IReadOnlyFileTypeXmpMetadata innerRef)
            : base(innerRef)
        {
        }

        public XmpPacket XmpPacket => this.InnerRef.XmpPacket;

        public override IFileTypeXmpMetadata Clone()
        {
            // Returns the inner section's mutable clone, not a wrapper.
            return this.InnerRef.Clone();
        }
    }
}
