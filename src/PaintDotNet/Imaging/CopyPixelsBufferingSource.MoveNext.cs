using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal partial struct CopyPixelsBufferingSource<TPixelSource>
{
    public ref partial struct Enumerator<TPixelDst>
    {
        /// <summary>
        /// Moves to the next band of destination rows, as tall as the source buffer (the last one
        /// may be shorter). A buffer over the source's own memory (a lock or a tile) is handed out
        /// as it is; the pooled buffer and the buffer inside the destination rows are first filled
        /// from the source at the band's offset.
        /// </summary>
        public unsafe bool MoveNext()
        {
            int bufferHeight = this.sourceBuffer.Height;
            int nextDstY = this.currentDstY + bufferHeight;
            if (bufferHeight <= 0 || nextDstY >= this.dst.Height)
            {
                this.current = default;
                return false;
            }

            int sliceHeight = Math.Min(bufferHeight, this.dst.Height - nextDstY);
            this.currentDstY = nextDstY;

            Point2Int32 dstOffset = new Point2Int32(0, nextDstY);
            Point2Int32 srcOffset = new Point2Int32(this.sourceOffset.X, this.sourceOffset.Y + nextDstY);
            RegionPtr<TPixelDst> dstSlice = this.dst.Slice(new RectInt32(dstOffset, new SizeInt32(this.dst.Width, sliceHeight)));
            RegionPtr<TPixelSource> srcSlice = this.sourceBuffer.Slice(new RectInt32(0, 0, this.sourceBuffer.Width, sliceHeight));

            if (IsFilledFromSource())
            {
                this.source.CopyPixels(srcSlice, srcOffset);
            }

            this.current = new CopyPixelsBufferingSlice<TPixelSource, TPixelDst>(dstSlice, dstOffset, srcSlice, srcOffset);
            return true;
        }

        /// <summary>
        /// True for the pooled buffer and for the buffer laid inside the destination rows; false
        /// for a region of the source's own memory.
        /// </summary>
        private readonly unsafe bool IsFilledFromSource()
        {
            byte* pSource = (byte*)this.sourceBuffer.Ptr;
            if (pSource == null)
            {
                return false;
            }

            if (pSource == (byte*)this.sourceBufferTicket.Region.Ptr)
            {
                return true;
            }

            byte* pDst = (byte*)this.dst.Ptr;
            return pSource >= pDst && pSource < pDst + this.dst.BufferSize;
        }
    }
}

internal partial struct CopyPixelsBufferingSource<TPixelSource>
{
    /// <summary>
    /// The Dispose(bool) form of the bitmaps that hold a buffering source: the source reference is
    /// released only when disposing, not from a finalizer.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (disposing)
        {
            Dispose();
        }
    }
}
