/*
 * Render target that lends out a native device-context handle for GDI drawing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("e0db51c3-6f77-4bae-b3d5-e47509b35838")]
    public interface IGdiInteropRenderTarget : IObjectRef
    {
        /// <summary>
        /// Each UnsafeGetDC is to be followed by ReleaseDC before drawing resumes.
        /// </summary>
        nint UnsafeGetDC(DCInitializeMode mode);

        void ReleaseDC(RectInt32? updateRect = null);
    }
}
