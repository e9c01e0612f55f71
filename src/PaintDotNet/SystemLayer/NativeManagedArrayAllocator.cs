/*
 * Gives out native pointers into pooled managed lists by pinning each list. The lists and their
 * pin handles are kept until disposal, which releases the pins. Every returned pointer stays valid
 * only until then, and GetManagedArrays gives access to the same storage for reading the data
 * back.
 */
using PaintDotNet.Collections;
using System;
using System.Buffers;
using System.Collections.Generic;

namespace PaintDotNet.SystemLayer
{
    internal sealed class NativeManagedArrayAllocator<T> 
        : Disposable
        where T : unmanaged
    {
        private PooledArrayList<PooledNativeList<T>>? arrays;
        private SafeHandleList<MemoryHandle>? handles;

        public NativeManagedArrayAllocator()
        {
            this.arrays = PooledArrayList<PooledNativeList<T>>.Get();
            this.handles = new();
        }

        /// <summary>
        /// Freeing the handles unpins every list. After this, arrays is null, and GetManagedArrays
        /// returns null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.handles, disposing);
            this.arrays = null;
            base.Dispose(disposing);
        }

        public unsafe nint AllocateArray(int count)
        {
            // Counts of zero or less are rejected, so each pointer refers to at least one element.
            if (count < 1)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            PooledNativeList<T> bytes = PooledNativeList<T>.Get();

            bytes.Count = count;

            // Pinning keeps the list's storage at a fixed address, so the pointer returned below
            // stays valid while the handle lives.
            MemoryHandle handle = bytes.Pin();

            try
            {
                void* pData = handle.Pointer;
                this.arrays!.Add(bytes);
                this.handles!.Add(handle);
                // Clearing the local handle transfers ownership to the handles list. The finally
                // block then disposes the pin only if one of the Add calls threw first.
                handle = default;
                return (nint)pData;
            }
            finally
            {
                if (handle.Pointer != null)
                {
                    handle.Dispose();
                }
            }
        }

        public IReadOnlyList<PooledNativeList<T>> GetManagedArrays()
        {
            return this.arrays!;
        }
    }
}
