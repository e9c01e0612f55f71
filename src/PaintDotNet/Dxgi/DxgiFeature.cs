/*
 * The feature ids passed to IDxgiFactory5.CheckFeatureSupport; tearing support is the only one
 * listed.
 */
using static TerraFX.Interop.DirectX.DXGI_FEATURE;

namespace PaintDotNet.Dxgi;

internal enum DxgiFeature
{
    PresentAllowTearing = DXGI_FEATURE_PRESENT_ALLOW_TEARING
};
