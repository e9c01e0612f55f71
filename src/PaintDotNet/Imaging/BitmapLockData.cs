/*
 * Holds a read-only description of a locked pixel buffer: its size in pixels, a pointer to the
 * buffer, the byte distance between rows, and the buffer length in bytes.
 */
namespace PaintDotNet.Imaging
{
    using System;
    using PaintDotNet.Rendering;

    internal unsafe struct BitmapLockData<TPixel>
        : IBitmapLockData<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private SizeInt32 size;
        private void* pBuffer;
        private int bufferStride;
        private uint bufferSize;

        public BitmapLockData(
            SizeInt32 size,
            void* pBuffer,
            int bufferStride,
            uint bufferSize)
        {
            this.size = size;
            this.pBuffer = pBuffer;
            this.bufferStride = bufferStride;
            this.bufferSize = bufferSize;
        }

        public SizeInt32 Size => this.size;
        public void* Buffer => this.pBuffer;
        public int BufferStride => this.bufferStride;
        public uint BufferSize => this.bufferSize;
        /// <summary>
        /// Not stored: it comes from the default TPixel, so it always follows the pixel type rather
        /// than the locked data.
        /// </summary>
        public int BytesPerPixel => default(TPixel).BytesPerPixel;
    }
}
