using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal partial class BitmapWindow
    {
        /// <summary>The window's size: that of the source rectangle it shows.</summary>
        public SizeInt32 Size => this.sourceBounds.Size;

        /// <summary>
        /// Copies a rectangle in the window's own coordinates (the whole window when null) from the
        /// source.
        /// </summary>
        public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            OnCopyPixels(pBuffer, bufferStride, bufferSize, srcRect ?? new RectInt32(Point2Int32.Zero, this.Size));
        }

        /// <summary>Window coordinates are offset by the window's top-left corner in the source.</summary>
        protected RectInt32 ConvertLocalToSourceRect(RectInt32 localRect)
        {
            return new RectInt32(localRect.X + this.sourceBounds.X, localRect.Y + this.sourceBounds.Y, localRect.Width, localRect.Height);
        }

        /// <summary>True when the source rectangle lies inside the window.</summary>
        protected bool CheckSourceRect(RectInt32 sourceRect)
        {
            return this.sourceBounds.Contains(sourceRect);
        }
    }
}
