namespace PaintDotNet.Direct2D1;

/// <summary>
/// Defines the base interface of device feature data structures.
/// </summary>
public interface IDeviceFeatureData : IInternalImpl
{
    /// <summary>
    /// Gets the device feature associated with this feature data structure.
    /// </summary>
    static abstract DeviceFeature Feature { get; }
}
