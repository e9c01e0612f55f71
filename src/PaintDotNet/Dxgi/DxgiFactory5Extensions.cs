/*
 * Adds a generic CheckFeatureSupport that reads one feature record from the factory, choosing the
 * feature by the record type.
 */
using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Dxgi;

internal static class DxgiFactory5Extensions
{
    public static TFeatureData CheckFeatureSupport<TFeatureData>(this IDxgiFactory5 dxgiFactory, in TFeatureData feature = default)
        where TFeatureData : unmanaged, IDxgiFeatureData
    {
        TFeatureData data = default;
        // A one-element span over the local lets the native call fill data in place as raw bytes.
        var span = Span.Create(ref data, 1);
        dxgiFactory.CheckFeatureSupport(data.Feature, span.AsBytes());
        return data;
    }
}
