/*
 * Trim asks the driver to free temporary memory it holds for this device, which suits an
 * application that is going idle.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIDevice3>]
[PreferDerivedInterface<IDxgiDevice4>]
internal partial interface IDxgiDevice3
    : IDxgiDevice2
{
    void Trim();
}
