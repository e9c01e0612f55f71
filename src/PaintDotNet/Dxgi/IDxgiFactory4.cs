/*
 * GetWarpAdapter returns the software rasterizer adapter, which can be used when no hardware
 * adapter is available.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIFactory4>]
[PreferDerivedInterface<IDxgiFactory5>]
internal partial interface IDxgiFactory4
    : IDxgiFactory3
{
    IDxgiAdapter GetWarpAdapter();
}
