/*
 * Wraps a render target that draws to a device context handle. The constructor passes it to the
 * render target base, and the private accessor casts it back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DDCRenderTarget
        : D2DRenderTarget,
          IDCRenderTarget
    {
        private unsafe ID2D1DCRenderTarget* m_pDCRenderTarget => (ID2D1DCRenderTarget*)this.GetNativeObjectNoAddRef();

        internal unsafe D2DDCRenderTarget(ID2D1DCRenderTarget* pDCRenderTarget)
            : base((ID2D1RenderTarget*)pDCRenderTarget)
        {
        }
    }
}
