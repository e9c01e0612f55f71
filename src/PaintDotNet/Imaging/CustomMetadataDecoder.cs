/*
 * Base for decoders that read name/value metadata from a bitmap decoder; a subclass supplies the
 * items by overriding the enumeration.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging
{
    internal abstract class CustomMetadataDecoder
        : Disposable,
          ICustomMetadataDecoder
    {
        private IBitmapDecoder source;
        protected IBitmapDecoder Source => this.source;

        protected CustomMetadataDecoder(IBitmapDecoder source)
        {
            // Keeps its own reference to the decoder through CreateRef, and Dispose releases it,
            // so the caller can release its own copy separately.
            this.source = Validate.IsNotNull(source, nameof(source)).CreateRef();
        }

        protected abstract IEnumerable<CustomPropertyItem> EnumerateCustomPropertyItems();

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls the subclass enumeration each time it runs, so the result is whatever that
        /// override produces.
        /// </summary>
        public IEnumerable<CustomPropertyItem> GetCustomPropertyItems()
        {
            return EnumerateCustomPropertyItems();
        }
    }
}
