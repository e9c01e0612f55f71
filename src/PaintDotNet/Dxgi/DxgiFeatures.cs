/*
 * Describes the present-allow-tearing feature query as a readonly struct holding a native BOOL
 * result. DxgiFeatures.PresentAllowTearing supplies a default instance whose Value is false, to
 * pass as the query.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

internal readonly struct DxgiFeatureDataPresentAllowTearing
    : IDxgiFeatureData
{
    internal DxgiFeatureDataPresentAllowTearing(bool value)
    {
        this.value = value;
    }

    private readonly BOOL value;

    public DxgiFeature Feature => DxgiFeature.PresentAllowTearing;

    public bool Value => value;

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}

internal static class DxgiFeatures
{
    public static DxgiFeatureDataPresentAllowTearing PresentAllowTearing => default(DxgiFeatureDataPresentAllowTearing);
}
