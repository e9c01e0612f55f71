using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    internal sealed partial class SafeGCHandleArray
    {
        /// <summary>
        /// Frees the handles still allocated and then the native block that holds them (taken
        /// with MemoryUtil.Allocate in the constructor). It runs from Dispose and from the
        /// finalizer; the block pointer is cleared first, so a second call frees nothing.
        /// </summary>
        private unsafe void Dispose(bool disposing)
        {
            GCHandle* pHandles = this.prgGCHandles;
            int count = this.length;
            this.prgGCHandles = null;
            this.length = 0;

            if (pHandles != null)
            {
                for (int i = 0; i < count; ++i)
                {
                    if (pHandles[i].IsAllocated)
                    {
                        pHandles[i].Free();
                    }
                }

                MemoryUtil.Free((nint)pHandles);
            }
        }
    }
}
