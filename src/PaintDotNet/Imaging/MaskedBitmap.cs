/*
 * Holds a size plus optional locked content and mask bitmaps for a masked bitmap. HasContentMask
 * is true only when a mask bitmap is present, and disposing frees whichever bitmaps are held.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed class MaskedBitmap<TContent, TMask>
        : RefTrackedObject,
          IMaskedBitmap<TContent, TMask>
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo
    {
        private readonly SizeInt32 size;
        private ILockedBitmap<TContent>? contentBitmap;
        private ILockedBitmap<TMask>? maskBitmap;

        /// <summary>
        /// The constructor only records the size; both bitmaps start out null.
        /// </summary>
        public MaskedBitmap(SizeInt32 size)
        {
            this.size = size;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.contentBitmap, disposing);
            DisposableUtil.Free(ref this.maskBitmap, disposing);
            base.Dispose(disposing);
        }

        public SizeInt32 Size => this.size;

        public bool HasContentMask => this.maskBitmap is not null;
    }
}
