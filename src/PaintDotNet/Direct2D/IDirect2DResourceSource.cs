using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// A resource source whose resource is a Direct2D object: it is created from the services of
    /// a drawing context or of a factory's null cache (the factory under
    /// <see cref="IDirect2DFactory"/>, the device resource factory under
    /// <see cref="IDeviceResourceFactory"/>), and a drawing context caches it by the source's
    /// <see cref="IResourceSource.ResourceID"/> and <see cref="IResourceSource.Version"/>.
    /// </summary>
    public interface IDirect2DResourceSource
        : IResourceSource
    {
    }
}
