using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The version-1 device context (ID2D1DeviceContext1): a device context that also realizes
    /// geometries ahead of drawing and draws the realizations (the members of IDrawingContext2),
    /// as DeviceContext1Proxy forwards them.
    /// </summary>
    [NativeInterfaceID("d37f57e4-6908-459f-a199-e72f24f79987")]
    public interface IDeviceContext1
        : IDeviceContext,
          IDrawingContext2
    {
    }
}
