namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The resource factory of IDrawingContext3. Its proxy (DeviceResourceFactory3Proxy) and
    /// DrawingContext3Proxy forward the members of IDeviceResourceFactory2 and no others.
    /// </summary>
    public interface IDeviceResourceFactory3
        : IDeviceResourceFactory2
    {
    }
}
