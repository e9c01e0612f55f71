/*
 * Creates swap chains in two ways: for composition with no window, or bound to a window handle.
 * The fullscreen description and output restriction are optional and default to null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIFactory2>]
[PreferDerivedInterface<IDxgiFactory3>]
internal partial interface IDxgiFactory2
    :IDxgiFactory1
{
    IDxgiSwapChain1 CreateSwapChainForComposition(
        IObjectRef device,
        in DxgiSwapChainDescription1 description,
        IDxgiOutput? restrictToOutput = null);

    IDxgiSwapChain1 CreateSwapChainForHwnd(
        IObjectRef device,
        nint hwnd,
        in DxgiSwapChainDescription1 description,
        in DxgiSwapChainFullscreenDescription? fullscreenDescription = null,
        IDxgiOutput? restrictToOutput = null);
}
