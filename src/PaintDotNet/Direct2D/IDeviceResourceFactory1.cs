namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// The version-1 device resource factory (that of a device context). DeviceResourceFactory1Proxy
    /// forwards the same members as the version-0 factory; the geometry realizations come with
    /// <see cref="IDeviceResourceFactory2"/>.
    /// </summary>
    public interface IDeviceResourceFactory1
        : IDeviceResourceFactory
    {
    }
}
