/*
 * Base class for masked bitmap sources. CopyPixels checks the requested region against the source
 * bounds, then calls the subclass's OnCopyPixels. When the source has no content mask, the
 * subclass gets a null mask target. Any mask buffer the caller supplied is then filled with the
 * opaque value given at construction, so callers always receive a usable mask.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract class MaskedBitmapSourceBase<TContent, TMask>
        : RefTrackedObject,
          IMaskedBitmapSource<TContent, TMask>
        where TContent: unmanaged, INaturalPixelInfo
        where TMask: unmanaged, INaturalPixelInfo
    {
        private readonly TMask opaque;

        /// <summary>
        /// dstMask is null whenever HasContentMask is false, so implementations without a mask need
        /// only write content.
        /// </summary>
        protected abstract void OnCopyPixels(
            RegionPtr<TContent> dstContent,
            RegionPtr<TMask>? dstMask,
            Point2Int32 sourceOffset);

        protected MaskedBitmapSourceBase(
            SizeInt32 size,
            bool hasContentMask,
            in TMask opaque)
        {
            this.Size = size;
            this.HasContentMask = hasContentMask;
            this.opaque = opaque;
        }

        protected TMask Opaque => this.opaque;

        public SizeInt32 Size
        {
            get;
        }

        public bool HasContentMask
        {
            get;
        }

        public void CopyPixels(
            RegionPtr<TContent> dstContent,
            RegionPtr<TMask>? dstMask,
            Point2Int32 sourceOffset)
        {
            // The requested region must lie fully inside the source. For example, with a 100x50
            // source, offset (90,0) and a 20x10 destination, the region spans x 90 to 110 and the
            // call throws.
            var sourceRect = new RectInt32(Point2Int32.Zero, this.Size);
            var copyRect = new RectInt32(sourceOffset, dstContent.Size);
            if (!sourceRect.Contains(copyRect))
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            if (this.HasContentMask)
            {
                this.OnCopyPixels(dstContent, dstMask, sourceOffset);
            }
            else
            {
                this.OnCopyPixels(dstContent, null, sourceOffset);

                // The mask is filled after the content copy, and only when the caller passed a
                // mask buffer.
                if (dstMask.HasValue)
                {
                    dstMask.Value.Fill(this.opaque);
                }
            }
        }
    }
}
