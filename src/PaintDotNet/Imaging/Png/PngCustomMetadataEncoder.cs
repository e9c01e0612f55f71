/*
 * Writes custom property items back as PNG text chunks on the first frame, one keyword/text pair
 * at a time, using an imaging factory reference. The factory is taken in the constructor and
 * released on dispose, so commits must happen before disposal.
 */
using PaintDotNet.ComponentModel;
using System.Collections.Generic;

namespace PaintDotNet.Imaging.Png
{
    internal sealed class PngCustomMetadataEncoder
        : CustomMetadataEncoder
    {
        public PngCustomMetadataEncoder(IBitmapEncoder target, IBitmapFrameEncode frame0)
            : base(target, frame0)
        {
            this.factory = ImagingFactory.Instance.CreateRef<IImagingComponentFactory>();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.factory, disposing);
            base.Dispose(disposing);
        }

        private IImagingComponentFactory? factory;

        public override void CommitCustomPropertyItems(IReadOnlyList<CustomPropertyItem> propertyItems)
        {
            foreach ((string keyword, string text) in PngMetadataHelpers.EnumerateTextChunksFromCustomPropertyItems(propertyItems))
            {
                PngMetadataHelpers.TryAddTextChunk(factory!, this.Frame0, keyword, text);
            }
        }
    }
}
