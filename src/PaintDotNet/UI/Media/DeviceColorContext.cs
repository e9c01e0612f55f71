/*
 * Provides color contexts for device rendering through the resource-provider interface. The
 * explicit interface members forward identity and version from the dependency resource, and cast
 * the untyped resource to IDeviceColorContext before handing it to the abstract create, can-update
 * and update methods a subclass supplies. Two frozen shared contexts cover sRGB and scRGB.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.UI.Media;

internal abstract class DeviceColorContext
    : DependencyResource,
      IResourceProvider<IDeviceColorContext>
{
    public static ColorSpaceColorContext Srgb { get; } = new ColorSpaceColorContext(DeviceColorSpace.Srgb).EnsureFrozen();
    public static ColorSpaceColorContext ScRgb { get; } = new ColorSpaceColorContext(DeviceColorSpace.ScRgb).EnsureFrozen();

    /// <summary>
    /// Maps a color space to its shared frozen instance, so repeated calls return the same object;
    /// any other enum value throws.
    /// </summary>
    public static ColorSpaceColorContext FromColorSpace(DeviceColorSpace colorSpace)
    {
        return colorSpace switch
        {
            DeviceColorSpace.Srgb => DeviceColorContext.Srgb,
            DeviceColorSpace.ScRgb => DeviceColorContext.ScRgb,
            _ => throw ExceptionUtil.InvalidEnumArgumentException(colorSpace)
        };
    }

    ResourceID IResourceProvider.ResourceID => this.ID;

    long IResourceProvider.ResourceVersion => this.Version;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        IDeviceColorContext resource = this.CreateDirect2DResource(services);
        return resource;
    }

    /// <summary>
    /// The cast throws if the resource passed in is not a color context.
    /// </summary>
    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
    {
        return this.CanUpdateDirect2DResource((IDeviceColorContext)resource, oldVersion);
    }

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        this.UpdateDirect2DResource(services, (IDeviceColorContext)resource, oldVersion);
    }

    protected abstract IDeviceColorContext CreateDirect2DResource(IServiceProvider services);

    protected abstract bool CanUpdateDirect2DResource(IDeviceColorContext resource, long oldVersion);

    protected abstract void UpdateDirect2DResource(IServiceProvider services, IDeviceColorContext resource, long oldVersion);
}
