/*
 * Adds per-node video memory queries to the adapter chain and points on to IDxgiAdapter4.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIAdapter3>]
[PreferDerivedInterface<IDxgiAdapter4>]
internal partial interface IDxgiAdapter3
    : IDxgiAdapter2
{
    /// <summary>
    /// Reports memory budget and usage for one node (0 on a single-GPU adapter) and one segment
    /// group, local or non-local.
    /// </summary>
    DxgiQueryVideoMemoryInfo QueryVideoMemoryInfo(
        int nodeIndex,
        DxgiMemorySegmentGroup memorySegmentGroup);
}
