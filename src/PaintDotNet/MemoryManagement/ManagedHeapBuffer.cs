/*
 * Provides a buffer backed by an ordinary managed byte array. Lock hands out a
 * ManagedHeapBufferLock that pins the array for native access, while CopyData pins it only for the
 * length of one copy. Dispose drops the buffer's array reference, after which CopyData throws
 * ObjectDisposedException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.SystemLayer;
using System;

namespace PaintDotNet.MemoryManagement
{
    public sealed class ManagedHeapBuffer
        : RefTrackedObject,
        IBuffer
    {
        private byte[]? array;

        public ManagedHeapBuffer(long size)
        {
            this.array = new byte[size];
        }

        protected override void Dispose(bool disposing)
        {
            // A lock made earlier holds its own pinned GC handle on the array, so the array stays
            // alive until that lock is disposed.
            this.array = null;
            base.Dispose(disposing);
        }

        #region IBufferSource
        public BufferAccess Access => BufferAccess.ReadWrite;

        public IBufferLock Lock(
            long startOffset,
            long length,
            BufferAccess requestedAccess)
        {
            using (UnsafeObjectRef thisRef = this.UseUnsafeRef())
            {
                // The lock covers length bytes from startOffset; it is read-write whatever access
                // was requested.
                ManagedHeapBufferLock bufferLock = new ManagedHeapBufferLock(this.array!, startOffset, length);
                bufferLock.AddCleanupObject(this);
                return bufferLock;
            }
        }

        public long Size
        {
            get
            {
                byte[] array = this.array!;
                return array.Length;
            }
        }

        public unsafe void CopyData(long startOffset, long length, nint dstBuffer)
        {
            byte[]? array = this.array;
            if (array is null)
            {
                ExceptionUtil.ThrowObjectDisposedException<ManagedHeapBuffer>();
            }

            Validate.Begin()
                .IsNotZero(dstBuffer, nameof(dstBuffer))
                .IsRangeValid((long)array!.Length, startOffset, length, "this")
                .Check();

            // fixed pins the array only for this block; the source address is the pinned base plus
            // startOffset, so an offset of 16 copies from the seventeenth byte.
            fixed (byte* pArray = array)
            {
                Memory.Copy(dstBuffer, (nint)(pArray + startOffset), (ulong)length);
            }
        }
        #endregion
    }
}
