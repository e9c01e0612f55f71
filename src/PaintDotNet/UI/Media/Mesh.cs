/*
 * Base for mesh resources exposed through IResourceProvider, with derived types supplying the
 * Direct2D mesh. ID and Version serve as the resource's identity and version.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.UI.Media;

internal abstract class Mesh
    : DependencyResource,
    IResourceProvider<IDeviceMesh>
{
    internal Mesh()
    {
    }

    #region IResourceProvider

    ResourceID IResourceProvider.ResourceID
    {
        get
        {
            return this.ID;
        }
    }

    long IResourceProvider.ResourceVersion
    {
        get
        {
            return this.Version;
        }
    }

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        return this.CreateDirect2DResource(services);
    }

    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion)
    {
        // Reports that meshes cannot be updated in place, which is why UpdateResource throws. A
        // Direct2D mesh is only obtained by creating it.
        return false;
    }

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion)
    {
        throw new InvalidOperationException();
    }

    #endregion

    protected abstract IDeviceMesh CreateDirect2DResource(IServiceProvider services);
}
