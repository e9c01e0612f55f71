/*
 * Base for IPTC decoders. It holds its own references to the source bitmap decoder and an imaging
 * component factory, and releases both on dispose. Subclasses produce the property items, and the
 * shared helper finds the IPTC reader inside an IRB reader through its 0x0404 resource item.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PaintDotNet.Data
{
    internal abstract partial class IptcDecoder
        : Disposable, IIptcDecoder
    {
        private IBitmapDecoder decoder;
        private IImagingComponentFactory factory;

        public abstract IEnumerable<IptcPropertyItem> GetIptcPropertyItems();

        protected IptcDecoder(IBitmapDecoder source)
        {
            // CreateRef takes a separate reference, so the decoder stays usable for this object's
            // lifetime whatever the caller does with its own; Dispose releases it.
            this.decoder = Validate.IsNotNull(source, nameof(source)).CreateRef();
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.decoder, disposing);
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        protected IBitmapDecoder Decoder => this.decoder;
        protected IImagingComponentFactory Factory => this.factory;

        /// <summary>
        /// Returns null when irbReader is null or when either search finds nothing. The
        /// intermediate resource block reader is disposed after the search, but the returned IPTC
        /// reader is not, so the caller must dispose it.
        /// </summary>
        protected static IMetadataReader? TryGetIptcReaderFromIrb(IMetadataReader? irbReader)
        {
            IMetadataReader? iptcReader = null;

            if (irbReader is not null)
            {
                using
                (
                    IMetadataReader? resourceBlockReader =
                        irbReader.FindReaders(mr => mr.IsMetadataVendor(VendorIDs.MicrosoftBuiltIn, MetadataFormats.IrbItem)) // irb:0x0404
                                 .FirstOrDefault()
                )
                {
                    iptcReader = resourceBlockReader?.FindReaders(mr => mr.IsMetadataVendor(VendorIDs.MicrosoftBuiltIn, MetadataFormats._8bimIptcItem)).FirstOrDefault(); // iptc:
                }
            }

            return iptcReader;
        }
    }
}
