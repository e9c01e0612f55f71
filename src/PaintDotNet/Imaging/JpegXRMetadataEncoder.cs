/*
 * Mirrors the JPEG XR decoder choices for writing. EXIF and XMP go through JPEG XR encoders, IPTC
 * goes through the TIFF encoder, and no custom encoder is created. Each encoder receives the same
 * target encoder and first frame.
 */
namespace PaintDotNet.Imaging
{
    /// <inheritdoc cref='MetadataEncoder'/>
    internal sealed class JpegXRMetadataEncoder
        : MetadataEncoder
    {
        /// <inheritdoc/>
        public JpegXRMetadataEncoder(
            IBitmapEncoder target,
            IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
        }

        /// <inheritdoc/>
        protected override IExifMetadataEncoder? TryCreateExifMetadataEncoder()
        {
            return new JpegXRExifMetadataEncoder(this.Target, this.Frame0);
        }

        /// <inheritdoc/>
        protected override IIptcMetadataEncoder? TryCreateIptcMetadataEncoder()
        {
            // IPTC is written with the TIFF IPTC encoder, matching how the decoder reads it.
            return new TiffIptcMetadataEncoder(this.Target, this.Frame0);
        }

        /// <inheritdoc/>
        protected override IXmpMetadataEncoder? TryCreateXmpMetadataEncoder()
        {
            return new JpegXRXmpMetadataEncoder(this.Target, this.Frame0);
        }

        /// <inheritdoc/>
        protected override ICustomMetadataEncoder? TryCreateCustomMetadataEncoder()
        {
            // Null means no custom metadata is written for this format.
            return null;
        }
    }
}
