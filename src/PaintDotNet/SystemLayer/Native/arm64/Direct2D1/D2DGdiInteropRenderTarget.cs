/*
 * Holds a native ID2D1GdiInteropRenderTarget behind the IGdiInteropRenderTarget interface and
 * hands it to the base as a plain IUnknown pointer.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DGdiInteropRenderTarget
        : D2DObject
        , IGdiInteropRenderTarget
    {
        internal unsafe D2DGdiInteropRenderTarget(ID2D1GdiInteropRenderTarget* pGdiInteropRenderTarget)
            : base((IUnknown*)pGdiInteropRenderTarget)
        {
        }

        /// <summary>
        /// Re-reads the stored pointer as the specific interface; the cast holds because the
        /// constructor takes nothing else.
        /// </summary>
        private unsafe ID2D1GdiInteropRenderTarget* m_pGdiInteropRenderTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GdiInteropRenderTarget*)GetNativeObjectNoAddRef();
        }
    }
}
