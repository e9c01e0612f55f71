using PaintDotNet.Runtime;
using System.Runtime.InteropServices;

namespace PaintDotNet.Native
{
    internal abstract partial class NativeLibraryContext : Disposable
    {
        // GCHandle needs to be 'Normal' for callbacks, since the callbacks (like IJxlDecoderEvents) can be invoked
        // on any arbitrary thread
        private GCHandle callbackGCHandle;

        private protected NativeLibraryContext()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Returns the handle to the shared pool before base disposal.
            GCHandlePool.Shared.Return(ref callbackGCHandle, GCHandleType.Normal);
            base.Dispose(disposing);
        }
    }
}
