/*
 * Names the features that CheckFeatureSupport can query, numbered 0 through 20 so each value casts
 * directly to the matching native D3D11_FEATURE constant.
 */
namespace PaintDotNet.Direct3D11;

/// <summary>
/// The feature queried by CheckFeatureSupport; values equal the native D3D11_FEATURE.
/// </summary>
public enum D3D11Feature
{
    /// <summary>
    /// The data span passed with each feature must be sized for that feature's native data
    /// structure.
    /// </summary>
    Threading = 0,
    Doubles = 1,
    FormatSupport = 2,
    FormatSupport2 = 3,
    D3D10XHardwareOptions = 4,
    D3D11Options = 5,
    ArchitectureInfo = 6,
    D3D9Options = 7,
    ShaderMinPrecisionSupport = 8,
    D3D9ShadowSupport = 9,
    D3D11Options1 = 10,
    D3D9SimpleInstancingSupport = 11,
    MarkerSupport = 12,
    D3D9Options1 = 13,
    D3D11Options2 = 14,
    D3D11Options3 = 15,
    GpuVirtualAddressSupport = 16,
    D3D11Options4 = 17,
    ShaderCache = 18,
    D3D11Options5 = 19,
    Displayable = 20,
}
