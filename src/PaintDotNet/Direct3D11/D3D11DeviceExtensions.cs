/*
 * Queries a device feature by copying the input struct, letting the device fill its bytes in place
 * and returning the filled copy. The feature id comes from the struct itself.
 */
using CommunityToolkit.HighPerformance;
using System;

namespace PaintDotNet.Direct3D11;

internal static class D3D11DeviceExtensions
{
    public static TFeatureData CheckFeatureSupport<TFeatureData>(
        this ID3D11Device device,
        in TFeatureData feature = default)
        where TFeatureData : unmanaged, ID3D11FeatureData
    {
        TFeatureData resultFeature = feature;
        var resultFeatureBytes = Span.Create(ref resultFeature, 1).AsBytes();
        device.CheckFeatureSupport(resultFeature.Feature, resultFeatureBytes);
        return resultFeature;
    }
}
