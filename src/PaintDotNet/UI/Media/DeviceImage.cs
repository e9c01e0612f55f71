/*
 * DeviceImage is an abstract base for images that become Direct2D device images through
 * IResourceProvider. The identity and version come from DependencyResource. The untyped create,
 * can-update and update calls forward to abstract typed methods that subclasses implement. Unlike
 * the brush base, oldVersion is passed on to the typed update.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.ObjectModel;
using System;

namespace PaintDotNet.UI.Media
{
    public abstract class DeviceImage
        : DependencyResource,
        IResourceProvider<IDeviceImage>
    {
        protected DeviceImage()
            : base()
        {
        }

        protected abstract IDeviceImage CreateDirect2DResource(IServiceProvider services);
        protected abstract bool CanUpdateDirect2DResource(
            IDeviceImage resource,
            long oldVersion);
        protected abstract void UpdateDirect2DResource(
            IServiceProvider services,
            IDeviceImage resource,
            long oldVersion);

        #region IResourceProvider

        ResourceID IResourceProvider.ResourceID
        {
            get => base.ID;
        }

        long IResourceProvider.ResourceVersion
        {
            get => base.Version;
        }

        IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
        {
            return CreateDirect2DResource(services);
        }

        bool IResourceProvider.CanUpdateResource(
            IObjectRef resource,
            long oldVersion)
        {
            // The cast throws InvalidCastException if the resource is not an IDeviceImage. Update
            // casts the same way.
            return CanUpdateDirect2DResource((IDeviceImage)resource, oldVersion);
        }

        void IResourceProvider.UpdateResource(
            IServiceProvider services,
            IObjectRef resource,
            long oldVersion)
        {
            this.UpdateDirect2DResource(services, (IDeviceImage)resource, oldVersion);
        }

        #endregion
    }
}
