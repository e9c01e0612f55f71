using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal unsafe sealed partial class UnsafeBitmapSource
    {
        /// <summary>
        /// A source with no palette (the PNG frame encoder's raw rows; an indexed frame has its
        /// palette set on the encoder).
        /// </summary>
        public UnsafeBitmapSource(
            in PixelFormat format,
            void* pBuffer,
            SizeInt32 size,
            int stride,
            nint bufferSize)
            : this(in format, pBuffer, size, stride, bufferSize, null)
        {
        }
    }
}
