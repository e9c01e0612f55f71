namespace PaintDotNet.Direct2D1;

/// <summary>
/// A device capability that an effect context can be asked about with CheckFeatureSupport. The
/// values equal Direct2D's D2D1_FEATURE, so the two convert by a cast.
/// </summary>
public enum DeviceFeature
{
    /// <summary>Whether shaders can use double-precision arithmetic.</summary>
    Doubles = 0,
    /// <summary>Whether compute shaders of the Direct3D 10.x feature levels are supported.</summary>
    D3D10XHardwareOptions = 1
}
