/*
 * The DXGI view of a rendering device: the adapter it runs on and its GPU thread priority, which
 * DXGI accepts from -7 to 7.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIDevice>]
[PreferDerivedInterface<IDxgiDevice1>]
public partial interface IDxgiDevice
    : IDxgiObject
{
    IDxgiAdapter Adapter { get; }

    int GpuThreadPriority { get; set; }
}
