/*
 * Finds an XMP packet in frame 0 of any bitmap decoder. TryGetXmpPacket walks the readers yielded
 * by GetXmpMetadataReaders in order and returns the first one that XmpPacket.TryLoad accepts, or
 * null if none does. The imaging factory and decoder references taken in the constructor are
 * released in Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System.Collections.Generic;

namespace PaintDotNet.Data
{
    internal sealed partial class XmpDecoder
        : Disposable,
          IXmpDecoder
    {
        private IImagingComponentFactory wicFactory;
        private IBitmapDecoder decoder;

        public XmpDecoder(IBitmapDecoder source)
        {
            this.wicFactory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
            // Takes its own reference to the caller's decoder, which is released in Dispose.
            this.decoder = Validate.IsNotNull(source, nameof(source)).CreateRef<IBitmapDecoder>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.wicFactory, disposing);
            DisposableUtil.Free(ref this.decoder, disposing);
            base.Dispose(disposing);
        }

        public XmpPacket? TryGetXmpPacket()
        {
            foreach (var mr in GetXmpMetadataReaders())
            {
                var xmpPacket = XmpPacket.TryLoad(mr);
                if (xmpPacket is not null)
                {
                    return xmpPacket;
                }
            }

            return null;
        }

        private IEnumerable<IMetadataReader> GetXmpMetadataReaders()
        {
            // Only frame 0 is searched, so XMP attached to later frames is not read.
            return GetXmpMetadataReaders(this.decoder.Frames[0]);
        }
    }
}
