/*
 * Adds the version-1 swap-chain view above DxgiSwapChain. The constructor passes the same pointer
 * up as IDXGISwapChain, its parent interface, so one native object backs both wrappers.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiSwapChain1
        : DxgiSwapChain
        , IDxgiSwapChain1
    {
        private IDXGISwapChain1* m_pDxgiSwapChain1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain1*)GetNativeObjectNoAddRef();
        }

        internal DxgiSwapChain1(
            IDXGISwapChain1* pDxgiSwapChain1)
            : base(
                (IDXGISwapChain*)pDxgiSwapChain1)
        {
        }
    }
}
