using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    partial class OffsetBitmapSource<TPixel>
    {
        /// <summary>
        /// Pixel (x, y) of this source is the source's pixel (x + offset.X, y + offset.Y). Where
        /// that falls outside the source, the pixels are cleared (transparent).
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            RectInt32 sourceBounds = new RectInt32(Point2Int32.Zero, this.source.Size);
            RectInt32 readRect = new RectInt32(srcOffset.X + this.offset.X, srcOffset.Y + this.offset.Y, dst.Width, dst.Height);
            RectInt32 validRect = RectInt32.Intersect(readRect, sourceBounds);

            if (validRect != readRect)
            {
                dst.Clear();
            }

            if (validRect.HasArea)
            {
                RectInt32 dstRect = new RectInt32(validRect.X - readRect.X, validRect.Y - readRect.Y, validRect.Width, validRect.Height);
                this.source.CopyPixels(dst.Slice(dstRect), validRect.Location);
            }
        }
    }
}
