/*
 * Presents another source, together with a fixed integer offset, as a source of the same size. It
 * keeps its own reference to the source and releases it in Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OffsetBitmapSource<TPixel>
        : BitmapSourceBase<TPixel>
        , IBitmapSourceTransform<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IBitmapSource<TPixel> source;
        private readonly Point2Int32 offset;

        public OffsetBitmapSource(IBitmapSource<TPixel> source, Point2Int32 offset)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
            this.offset = offset;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => source;
    }
}
