/*
 * Wraps a native ID2D1HwndRenderTarget as an IHwndRenderTarget. It passes the pointer up as an
 * ID2D1RenderTarget so the generic render target wrapper can hold it.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DHwndRenderTarget
        : D2DRenderTarget
        , IHwndRenderTarget
    {
        internal unsafe D2DHwndRenderTarget(ID2D1HwndRenderTarget* pHwndRenderTarget)
            : base((ID2D1RenderTarget*)pHwndRenderTarget)
        {
        }

        /// <summary>
        /// Casts the stored render target pointer back to the window-bound interface it was built
        /// from.
        /// </summary>
        private unsafe ID2D1HwndRenderTarget* m_pHwndRenderTarget
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1HwndRenderTarget*)GetNativeObjectNoAddRef();
        }
    }
}
