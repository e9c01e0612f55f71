/*
 * Presents another layer read-only by passing every property and the bitmap through to it, while
 * holding its own reference to that layer for as long as the wrapper lives. The layer's metadata
 * is wrapped as well, so callers never reach the inner metadata object directly. Disposing
 * releases the layer reference and the metadata wrapper.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes
{
    internal abstract class ReadOnlyFileTypeLayerWrapper<TPixel>
        : RefTrackedObject
        , IReadOnlyFileTypeLayer<TPixel>
        where TPixel : unmanaged, Imaging.INaturalPixelInfo
    {
        private IReadOnlyFileTypeLayer<TPixel> layer;
        private IReadOnlyFileTypeLayerMetadata metadata;

        public ReadOnlyFileTypeLayerWrapper(IReadOnlyFileTypeLayer<TPixel> layer)
        {
            // Takes a reference of its own, so the caller may free the layer it passed in once
            // construction returns.
            this.layer = layer.CreateRefT();
            this.metadata = new ReadOnlyFileTypeLayerMetadataWrapper(layer.Metadata);
        }

        protected override void Dispose(bool disposing)
        {
            this.layer.Free(disposing);
            this.metadata.Free(disposing);

            base.Dispose(disposing);
        }

        public string Name => this.layer.Name;

        string IReadOnlyFileTypeLayer.NameRaw => layer.NameRaw;

        public PaintDotNet.Imaging.PixelFormat PixelFormat => this.layer.PixelFormat;

        public PaintDotNet.Rendering.SizeInt32 Size => this.layer.Size;

        public bool Visible => this.layer.Visible;

        public float Opacity => this.layer.Opacity;

        public LayerBlendMode BlendMode => this.layer.BlendMode;

        public IReadOnlyFileTypeLayerMetadata Metadata => this.metadata;

        public IFileTypeBitmapSource<TPixel> GetBitmap()
        {
            return this.layer.GetBitmap();
        }

        /// <summary>
        /// The non-generic interface member goes through the typed GetBitmap, so both paths return
        /// the same source.
        /// </summary>
        IFileTypeBitmapSource IReadOnlyFileTypeLayer.GetBitmap()
        {
            return this.GetBitmap();
        }
    }
}
