namespace PaintDotNet.Direct2D1;

/// <summary>
/// Provides factory methods for creation of device feature data structures.
/// </summary>
public static class DeviceFeatures
{
    /// <summary>
    /// <c>D3D11_FEATURE_DATA_DOUBLES</c>
    /// </summary>
    public static DeviceFeatureDataDoubles Doubles => default;

    /// <summary>
    /// <c>D3D10_X_HARDWARE_OPTIONS</c>
    /// </summary>
    public static DeviceFeatureDataD3D10XHardwareOptions D3D10XHardwareOptions => default;
}
