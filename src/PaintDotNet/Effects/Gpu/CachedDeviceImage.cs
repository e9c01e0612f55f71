/*
 * Builds a device image lazily through a caller-supplied factory, using a device context that
 * SetDeviceContext must provide before the first creation. The class holds its own reference to
 * that context, taken with CreateRef and freed when the context is replaced or the object is
 * disposed. Changing the context invalidates the cached image.
 */
using PaintDotNet.Direct2D1;
using System;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class CachedDeviceImage
        : CachedEnvironmentObject<IDeviceImage>
    {
        private Func<IDeviceContext, IDeviceImage> imageFactory;
        private IDeviceContext deviceContext;

        public CachedDeviceImage(Func<IDeviceContext, IDeviceImage> imageFactory)
        {
            this.imageFactory = imageFactory;
        }

        protected override void Dispose(bool disposing)
        {
            this.imageFactory = null;
            DisposableUtil.Free(ref this.deviceContext, disposing);

            base.Dispose(disposing);
        }

        protected override IDeviceImage OnCreate()
        {
            // Creation fails until SetDeviceContext has been given a non-null context.
            if (this.deviceContext is null)
            {
                throw new InvalidOperationException("The device context has not been set");
            }

            return this.imageFactory(this.deviceContext);
        }

        public void SetDeviceContext(IDeviceContext deviceContext)
        {
            // Invalidating before the old context is freed means no cached image stays tied to a
            // released context.
            InvalidateDeviceResources();
            DisposableUtil.Free(ref this.deviceContext);

            // Passing null leaves no context, so later creation throws.
            if (deviceContext is not null)
            {
                this.deviceContext = deviceContext.CreateRef();
            }
        }

        public void InvalidateDeviceResources()
        {
            Invalidate();
        }
    }
}
