/*
 * CheckFeatureSupport fills data with the answer for one feature; for PresentAllowTearing the span
 * must hold a 4-byte BOOL.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

[NativeInterface<IDXGIFactory5>]
[PreferDerivedInterface<IDxgiFactory6>]
internal partial interface IDxgiFactory5
    : IDxgiFactory4
{
    void CheckFeatureSupport(DxgiFeature feature, Span<byte> data);
}
