using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

internal static class DeviceResourceFactoryExtensions
{
    /// <summary>
    /// Whether the resource was made by the given factory: the same factory object, seen through
    /// any proxies of either.
    /// </summary>
    public static bool HasFactory(this IDirect2DResource resource, IDirect2DFactory factory)
    {
        IDirect2DFactory resourceFactory = resource.Factory;
        return ReferenceEquals(resourceFactory, factory)
            || ReferenceEquals(resourceFactory.GetInnermostRef(), factory.GetInnermostRef());
    }
}
