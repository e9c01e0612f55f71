/*
 * Version 1 of the adapter, whose Description uses the version-1 description type;
 * PreferDerivedInterface names IDxgiAdapter2 as the next step up.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIAdapter1>]
[PreferDerivedInterface<IDxgiAdapter2>]
internal partial interface IDxgiAdapter1
    : IDxgiAdapter
{
    new DxgiAdapterDescription1 Description { get; }
}
