/*
 * Wraps a native DXGI adapter. Its Description hides the base object's, and each derived adapter
 * interface hides it again with a newer description type.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIAdapter>]
[PreferDerivedInterface<IDxgiAdapter1>]
public partial interface IDxgiAdapter
    : IDxgiObject
{
    new DxgiAdapterDescription Description { get; }

    long? CheckInterfaceSupport(in Guid interfaceName);

    /// <summary>
    /// Outputs are numbered from 0, one for each display attached to the adapter.
    /// </summary>
    IDxgiOutput GetOutput(int outputIndex);
}
