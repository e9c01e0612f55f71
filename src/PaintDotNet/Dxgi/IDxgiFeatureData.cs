namespace PaintDotNet.Dxgi;

/// <summary>
/// The answer of a feature-support query of a DXGI factory, laid out as the native feature data
/// struct; <see cref="Feature"/> names the feature, so a default instance still tells what to
/// query.
/// </summary>
internal interface IDxgiFeatureData
    : IInternalImpl
{
    DxgiFeature Feature { get; }
}
