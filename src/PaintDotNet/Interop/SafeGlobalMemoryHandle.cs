/*
 * Wraps an HGLOBAL in a safe handle that frees it with GlobalFree when the handle is owned.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    internal sealed class SafeGlobalMemoryHandle
        : SafeHandleZeroIsInvalid<HGLOBAL>
    {
        public SafeGlobalMemoryHandle()
            : base(true)
        {
        }

        public SafeGlobalMemoryHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeGlobalMemoryHandle(HGLOBAL hMem, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(hMem);
        }

        protected override bool ReleaseHandle()
        {
            // A NULL handle has nothing to free, so it counts as released.
            if (this.handle == HGLOBAL.NULL)
            {
                return true;
            }

            // GlobalFree returns NULL on success, so any other result reports the release as
            // failed.
            return TerraFX.Interop.Windows.Windows.GlobalFree(this.handle) == HGLOBAL.NULL;
        }
    }
}
