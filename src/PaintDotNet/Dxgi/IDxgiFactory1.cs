/*
 * IsCurrent turns false once the set of adapters changes, and a new factory is then needed to see
 * it; GetAdapter enumerates by index from 0.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIFactory1>]
[PreferDerivedInterface<IDxgiFactory2>]
internal partial interface IDxgiFactory1
    : IDxgiFactory
{
    bool IsCurrent { get; }

    IDxgiAdapter1 GetAdapter(int adapter);
}
