/*
 * Exposes a device's feature level, its per-format support queries and its immediate context as an
 * object reference.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by Device3DProxy.cs.
internal interface IDevice3D
    : IObjectRef
{
    FeatureLevel FeatureLevel { get; }

    FormatSupport CheckFormatSupport(DxgiFormat dxgiFormat);

    IDevice3DContext GetImmediateContext();
}
