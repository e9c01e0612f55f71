/*
 * Wraps one kind of color source (a WIC color context, device color space, DXGI color space or
 * simple profile) as a resource provider that builds a device color context on demand. The
 * explicit CreateResource gets IDeviceColorContextFactory from the given services and hands it to
 * the subclass override. The version is fixed at 0 and updates are refused, so a resource is
 * recreated rather than updated in place.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D1;

internal abstract class DeviceColorContextProvider : RefTrackedObject, IResourceProviderRef<IDeviceColorContext>
{
    /// <summary>
    /// The WIC provider takes its own reference to the context in its constructor, so the caller
    /// keeps ownership of the one it passed.
    /// </summary>
    public static IResourceProviderRef<IDeviceColorContext> Create(IColorContext colorContext) => new WicColorContextProvider(colorContext);

    public static IResourceProviderRef<IDeviceColorContext> Create(DeviceColorSpace deviceColorSpace) => new DeviceColorSpaceProvider(deviceColorSpace);

    public static IResourceProviderRef<IDeviceColorContext> Create(DxgiColorSpace dxgiColorSpace) => new DxgiColorSpaceProvider(dxgiColorSpace);

    public static IResourceProviderRef<IDeviceColorContext> Create(SimpleColorProfile simpleColorProfile) => new SimpleColorProfileProvider(simpleColorProfile);

    /// <summary>
    /// Generated once per instance, so two providers wrapping the same color space still have
    /// distinct IDs.
    /// </summary>
    ResourceID IResourceProvider.ResourceID { get; } = ResourceID.Generate();

    /// <summary>
    /// No subclass changes its source after construction, so the version never changes.
    /// </summary>
    long IResourceProvider.ResourceVersion => 0;

    IObjectRef IResourceProvider.CreateResource(IServiceProvider services)
    {
        // The factory must be available from the services passed in.
        var deviceColorContextFactory = services.GetRequiredService<IDeviceColorContextFactory>();
        return CreateResource(deviceColorContextFactory);
    }

    /// <summary>
    /// Updates are never possible; UpdateResource throws NotSupportedException to match.
    /// </summary>
    bool IResourceProvider.CanUpdateResource(IObjectRef resource, long oldVersion) => false;

    void IResourceProvider.UpdateResource(IServiceProvider services, IObjectRef resource, long oldVersion) => throw new NotSupportedException();

    /// <summary>
    /// Each call builds a new context from the subclass's stored source.
    /// </summary>
    protected abstract IDeviceColorContext CreateResource(IDeviceColorContextFactory factory);

    private sealed class WicColorContextProvider
        : DeviceColorContextProvider
    {
        /// <summary>
        /// Not readonly because it is passed by ref to DisposableUtil.Free.
        /// </summary>
        private IColorContext colorContext;

        public WicColorContextProvider(IColorContext colorContext)
        {
            // CreateRef gives this provider its own reference, independent of the caller's.
            this.colorContext = colorContext.CreateRef();
        }

        /// <summary>
        /// Frees the owned reference before running the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.colorContext, disposing);
            base.Dispose(disposing);
        }

        protected override IDeviceColorContext CreateResource(IDeviceColorContextFactory factory)
        {
            return factory.CreateColorContext(this.colorContext);
        }
    }

    /// <summary>
    /// Stores only a value, so there is nothing to release and no Dispose override.
    /// </summary>
    private sealed class DeviceColorSpaceProvider
        : DeviceColorContextProvider
    {
        private readonly DeviceColorSpace deviceColorSpace;

        public DeviceColorSpaceProvider(DeviceColorSpace deviceColorSpace)
        {
            this.deviceColorSpace = deviceColorSpace;
        }

        protected override IDeviceColorContext CreateResource(IDeviceColorContextFactory factory)
        {
            return factory.CreateColorContext(this.deviceColorSpace);
        }
    }

    /// <summary>
    /// Like DeviceColorSpaceProvider, but for a DXGI color space value.
    /// </summary>
    private sealed class DxgiColorSpaceProvider
        : DeviceColorContextProvider
    {
        private readonly DxgiColorSpace dxgiColorSpace;

        public DxgiColorSpaceProvider(DxgiColorSpace dxgiColorSpace)
        {
            this.dxgiColorSpace = dxgiColorSpace;
        }

        protected override IDeviceColorContext CreateResource(IDeviceColorContextFactory factory)
        {
            return factory.CreateColorContext(this.dxgiColorSpace);
        }
    }

    /// <summary>
    /// Stores the profile value; the factory builds a fresh context from it on each request.
    /// </summary>
    private sealed class SimpleColorProfileProvider
        : DeviceColorContextProvider
    {
        private readonly SimpleColorProfile simpleColorProfile;

        public SimpleColorProfileProvider(SimpleColorProfile simpleColorProfile)
        {
            this.simpleColorProfile = simpleColorProfile;
        }

        protected override IDeviceColorContext CreateResource(IDeviceColorContextFactory factory)
        {
            return factory.CreateColorContext(this.simpleColorProfile);
        }
    }
}
