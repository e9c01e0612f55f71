using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    internal static class SafeGlobalMemoryHandleExtensions
    {
        /// <summary>
        /// Gives up ownership of the memory block without freeing it (its new owner, e.g. the
        /// clipboard, frees it), and returns the block's handle.
        /// </summary>
        public static HGLOBAL DangerousDetach(this SafeGlobalMemoryHandle handle)
        {
            HGLOBAL hGlobal = (HGLOBAL)handle.DangerousGetHandle();
            handle.SetHandleAsInvalid();
            return hGlobal;
        }
    }
}
