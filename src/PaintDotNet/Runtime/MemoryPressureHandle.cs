/*
 * Reports an allocation's byte count to the GC as memory pressure through GCUtil, and removes that
 * same count when the handle is disposed.
 */
namespace PaintDotNet.Runtime
{
    internal sealed class MemoryPressureHandle
        : Disposable
    {
        private long bytesAllocated;

        public MemoryPressureHandle(long bytesAllocated)
        {
            GCUtil.AddMemoryPressure(bytesAllocated);
            this.bytesAllocated = bytesAllocated;
        }

        protected override void Dispose(bool disposing)
        {
            GCUtil.RemoveMemoryPressure(this.bytesAllocated);
            base.Dispose(disposing);
        }
    }
}
