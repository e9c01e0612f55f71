/*
 * Wraps a native DXGI swap chain as IDxgiSwapChain. The pointer is passed up as
 * IDXGIDeviceSubObject, which the swap-chain interface extends, with no QueryInterface call
 * involved.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Dxgi;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Dxgi
{
    internal unsafe class DxgiSwapChain
        : DxgiDeviceSubObject
        , IDxgiSwapChain
    {
        private IDXGISwapChain* m_pDxgiSwapChain
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGISwapChain*)GetNativeObjectNoAddRef();
        }

        internal DxgiSwapChain(
            IDXGISwapChain* pDxgiSwapChain)
            : base(
                (IDXGIDeviceSubObject*)pDxgiSwapChain)
        {
        }
    }
}
