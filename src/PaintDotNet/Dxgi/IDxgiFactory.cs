/*
 * Base factory view. CreateSwapChain builds a swap chain for a device from a description, and
 * MakeWindowAssociation sets which window events DXGI reacts to.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIFactory>]
[PreferDerivedInterface<IDxgiFactory1>]
internal partial interface IDxgiFactory
    : IDxgiObject
{
    IDxgiSwapChain CreateSwapChain( 
        IObjectRef device,
        in DxgiSwapChainDescription description);

    void MakeWindowAssociation(nint windowHandle, DxgiMakeWindowAssociationFlags flags);
}
