/*
 * The last adapter version here, hiding Description with the version-3 description type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIAdapter4>]
internal partial interface IDxgiAdapter4
    : IDxgiAdapter3
{
    new DxgiAdapterDescription3 Description { get; }
}
