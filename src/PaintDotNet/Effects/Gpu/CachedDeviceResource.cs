/*
 * Builds a Direct2D resource through a supplied factory and keeps it cached, using a device
 * context that must be set first. SetDeviceContext invalidates the cached resource, releases the
 * previous context and takes a reference on the new one. OnCreate throws NotInitializedException
 * until a context is set, then passes it to the factory.
 */
using PaintDotNet.Direct2D1;
using System;

namespace PaintDotNet.Effects.Gpu;

internal sealed class CachedDeviceResource<TResource>(
    Func<IDeviceContext, TResource> resourceFactory)
    : CachedEnvironmentObject<TResource>
    where TResource : class, IDirect2DResource
{
    private Func<IDeviceContext, TResource>? resourceFactory = resourceFactory;
    private IDeviceContext? deviceContext;

    protected override void Dispose(bool disposing)
    {
        this.resourceFactory = null;

        DisposableUtil.Free(ref deviceContext, disposing);

        base.Dispose(disposing);
    }

    protected override TResource OnCreate()
    {
        if (deviceContext is null)
        {
            throw new NotInitializedException("The device context has not been set");
        }

        return this.resourceFactory!(deviceContext);
    }

    public void SetDeviceContext(IDeviceContext? deviceContext)
    {
        // Invalidation comes before the old context is released, so a resource built from that
        // context is dropped while the context is still held.
        InvalidateDeviceResources();

        DisposableUtil.Free(ref this.deviceContext);

        if (deviceContext is not null)
        {
            // CreateRef gives this object its own reference, which the next SetDeviceContext or
            // Dispose releases; a null argument leaves no context, so OnCreate will throw.
            this.deviceContext = deviceContext.CreateRef();
        }
    }

    public void InvalidateDeviceResources()
    {
        Invalidate(notFinalizing: true);
    }
}
