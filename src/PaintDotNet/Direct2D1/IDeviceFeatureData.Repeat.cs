/*
 * Lets each feature-data type name its DeviceFeature through a static abstract property.
 */
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

public interface IDeviceFeatureData
    : IInternalImpl
{
    static abstract DeviceFeature Feature { get; }
}
