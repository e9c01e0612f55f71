/*
 * Version 2 of the adapter, which again hides Description with the version-2 type and points on to
 * IDxgiAdapter3.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIAdapter2>]
[PreferDerivedInterface<IDxgiAdapter3>]
internal partial interface IDxgiAdapter2
    : IDxgiAdapter1
{
    new DxgiAdapterDescription2 Description { get; }
}
