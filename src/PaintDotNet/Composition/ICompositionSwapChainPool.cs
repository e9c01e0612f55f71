/*
 * Pool of composition swap chains: AcquireSwapChain takes a device and a swap-chain description,
 * and each acquired chain goes back through ReleaseSwapChain.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Composition
{
    internal interface ICompositionSwapChainPool
        : IObjectRef
    {
        ICompositionSwapChain AcquireSwapChain(ID3D11Device5 d3d11Device, in DxgiSwapChainDescription1 swapChainDesc, string? debugDisplayName);
        void ReleaseSwapChain(ICompositionSwapChain swapChain, string? debugDisplayName);
    }
}
