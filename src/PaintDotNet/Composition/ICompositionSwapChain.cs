/*
 * Bundles a DXGI swap chain with its Direct3D 11 device, the composition surface that shows it,
 * and the surface brush that paints that surface.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11;
using PaintDotNet.Dxgi;
using Windows.UI.Composition;

namespace PaintDotNet.Composition
{
    internal interface ICompositionSwapChain
        : IObjectRef
    {
        ID3D11Device5 D3D11Device { get; }
        IDxgiSwapChain4 DxgiSwapChain { get; }
        ICompositionSurface CompositionSurface { get; }
        CompositionSurfaceBrush CompositionSurfaceBrush { get; }
    }
}
