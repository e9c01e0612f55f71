/*
 * A fixed-length array of GCHandle values stored in natively allocated memory, with bounds-checked
 * indexing. It is a critical finalizer object, so Dispose(false) still runs from the finalizer if
 * the owner never disposes it.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    internal sealed partial class SafeGCHandleArray
        : CriticalFinalizerObject,
        IDisposable
    {
        private unsafe GCHandle* prgGCHandles;
        private int length;

        public int Length => length;

        public unsafe GCHandle this[int index]
        {
            get
            {
                // Valid indexes run from 0 to length - 1 inclusive.
                Validate.IsClamped(index, 0, length - 1, nameof(index));
                return prgGCHandles[index];
            }

            set
            {
                Validate.IsClamped(index, 0, length - 1, nameof(index));
                prgGCHandles[index] = value;
            }
        }

        public unsafe SafeGCHandleArray(int length)
        {
            // The byte count is computed in ulong so a large length cannot overflow int. For
            // example, 4 handles of 8 bytes each in a 64-bit process request 32 bytes.
            this.prgGCHandles = (GCHandle*)MemoryUtil.Allocate((ulong)Marshal.SizeOf(typeof(GCHandle)) * (ulong)length, true);
            this.length = length;
        }

        ~SafeGCHandleArray()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Once the array has been disposed explicitly, the finalizer is skipped, so cleanup
            // does not run a second time.
            GC.SuppressFinalize(this);
        }
    }
}
