/*
 * Holds an HLOCAL in a SafeHandle that treats zero as invalid and frees the memory with LocalFree
 * on release.
 */
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer
{
    internal sealed unsafe class SafeLocalMemoryHandle : PaintDotNet.Interop.SafeHandleZeroIsInvalid<HLOCAL>
    {
        private SafeLocalMemoryHandle()
            : base(ownsHandle: true)
        {
        }

        public SafeLocalMemoryHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeLocalMemoryHandle(HLOCAL hMem, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(hMem);
        }

        protected override bool ReleaseHandle()
        {
            // LocalFree returns NULL on success, so only that result counts as a successful
            // release.
            return LocalFree(this.handle) == HLOCAL.NULL;
        }
    }
}
