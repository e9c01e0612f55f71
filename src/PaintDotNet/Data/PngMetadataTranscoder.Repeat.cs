/*
 * Binds PNG metadata handling to the generic decoder and encoder bases. Decoding and encoding each
 * go through a private subclass that supplies the PNG EXIF and XMP handlers and returns null for
 * IPTC. As a result, IPTC data is not read, and pending IPTC items are cleared without being
 * written on commit. The raw-stream factories keep the base class's null results.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Collections;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal sealed class PngMetadataTranscoder
        : MetadataTranscoder
    {
        public PngMetadataTranscoder()
            : base()
        {
        }

        /// <summary>
        /// Returns a new decoder bound to source on every call.
        /// </summary>
        public override IMetadataDecoder? TryCreateMetadataDecoder(IBitmapDecoder source)
        {
            return new PngMetadataDecoder(source);
        }

        public override IMetadataEncoder? TryCreateMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            return new PngMetadataEncoder(target, frame0);
        }

        private sealed class PngMetadataDecoder
            : MetadataDecoder
        {
            public PngMetadataDecoder(IBitmapDecoder source)
                : base(source)
            {
            }

            protected override IExifDecoder? TryCreateExifDecoder()
            {
                return new PngExifDecoder(this.Source);
            }

            protected override IIptcDecoder? TryCreateIptcDecoder()
            {
                return null;
            }

            protected override IXmpDecoder TryCreateXmpDecoder()
            {
                return new PngXmpDecoder(this.Source);
            }
        }

        private sealed class PngMetadataEncoder
            : MetadataEncoder
        {
            public PngMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
                : base(target, frame0)
            {
            }

            protected override IExifEncoder? TryCreateExifEncoder()
            {
                // Both PNG writers are built from the same Target and Frame0 held by the base
                // class.
                return new PngExifEncoder(this.Target, this.Frame0);
            }

            protected override IIptcEncoder? TryCreateIptcEncoder()
            {
                return null;
            }

            protected override IXmpEncoder? TryCreateXmpEncoder()
            {
                return new PngXmpEncoder(this.Target, this.Frame0);
            }
        }
    }
}
