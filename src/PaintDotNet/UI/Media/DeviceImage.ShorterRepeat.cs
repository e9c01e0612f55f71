/*
 * Base for images that back a device resource: the explicit resource-provider members report the
 * dependency resource's ID and version, and cast the untyped resource to IDeviceImage before
 * forwarding to the three abstract methods a subclass implements.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.UI.Media;

internal abstract class DeviceImage
    : DependencyResource,
      IResourceProvider<IDeviceImage>
{
    ResourceID IResourceProvider.ResourceID => this.ID;

    long IResourceProvider.ResourceVersion => this.Version;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        IDeviceImage resource = this.CreateDirect2DResource(services);
        return resource;
    }

    /// <summary>
    /// The subclass decides whether the resource created at oldVersion can be patched in place; the
    /// cast throws if the resource is not an image.
    /// </summary>
    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
    {
        bool canUpdateResource = this.CanUpdateDirect2DResource((IDeviceImage)resource, oldVersion);
        return canUpdateResource;
    }

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        this.UpdateDirect2DResource(services, (IDeviceImage)resource, oldVersion);
    }

    protected abstract IDeviceImage CreateDirect2DResource(IServiceProvider services);

    protected abstract bool CanUpdateDirect2DResource(IDeviceImage resource, long oldVersion);

    protected abstract void UpdateDirect2DResource(IServiceProvider services, IDeviceImage resource, long oldVersion);
}
