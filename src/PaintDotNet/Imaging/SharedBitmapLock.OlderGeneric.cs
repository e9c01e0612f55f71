/*
 * A bitmap lock over an existing buffer. It records size, pointer, stride and byte size, and it
 * holds its own ref on the owner for as long as the lock lives. Disposing the lock releases only
 * that ref.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    internal sealed class SharedBitmapLock<TPixel>
        : RefTrackedObject,
          IBitmapLock<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        private IObjectRef ownerRef;

        public unsafe SharedBitmapLock(IObjectRef owner, SizeInt32 size, void* pBuffer, int stride, uint bufferSize)
        {
            // The lock takes its own ref, so the caller can dispose its owner reference
            // independently of this lock.
            this.ownerRef = owner.CreateRef();

            this.Size = size;
            // Only the pointer is stored; the memory is neither copied nor checked against size,
            // stride or bufferSize.
            this.Buffer = pBuffer;
            this.BufferStride = stride;
            this.BufferSize = bufferSize;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref ownerRef, disposing);
            base.Dispose(disposing);
        }

        public SizeInt32 Size { get; }

        public unsafe void* Buffer { get; }

        public int BufferStride { get; }

        public uint BufferSize { get; }
    }
}
