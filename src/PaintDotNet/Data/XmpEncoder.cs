/*
 * Base for format-specific XMP encoders. It holds references to the imaging factory, the target
 * encoder and its frame 0, which subclasses use through protected properties when CommitXmpPacket
 * writes the packet, and it releases all three in Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Data
{
    internal abstract class XmpEncoder
        : Disposable,
          IXmpEncoder
    {
        private IImagingComponentFactory factory;
        private IBitmapEncoder target;
        private IBitmapFrameEncode frame0;

        protected IBitmapEncoder Target => this.target;

        protected IBitmapFrameEncode Frame0 => this.frame0;

        public XmpEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            // Both arguments are checked before any reference is taken, so a null argument throws
            // without leaving references to release.
            Validate.Begin()
                .IsNotNull(target, nameof(target))
                .IsNotNull(frame0, nameof(frame0))
                .Check();

            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
            this.target = target.CreateRef();
            this.frame0 = frame0.CreateRef();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            DisposableUtil.Free(ref this.target, disposing);
            DisposableUtil.Free(ref this.frame0, disposing);
            base.Dispose(disposing);
        }

        public abstract void CommitXmpPacket(XmpPacket xmpPacket);

        protected IImagingComponentFactory Factory => this.factory;
    }
}
