/*
 * Base for encoders that write name/value metadata through a bitmap encoder and its first frame;
 * subclasses implement the commit step.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging
{
    internal abstract class CustomMetadataEncoder : Disposable, ICustomMetadataEncoder
    {
        private IBitmapEncoder target;
        protected IBitmapEncoder Target => this.target;

        private IBitmapFrameEncode frame0;
        protected IBitmapFrameEncode Frame0 => this.frame0;

        public CustomMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
        {
            // Both references are taken with CreateRef, and Dispose releases them, so this object
            // holds both for its whole lifetime.
            this.target = target.CreateRef();
            this.frame0 = frame0.CreateRef();
        }

        public abstract void CommitCustomPropertyItems(IReadOnlyList<CustomPropertyItem> propertyItems);

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.target, disposing);
            DisposableUtil.Free(ref this.frame0, disposing);
            base.Dispose(disposing);
        }
    }
}
