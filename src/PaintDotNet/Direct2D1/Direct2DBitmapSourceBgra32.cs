/*
 * Supplies the pixels of a fixed-size BGRA image by rendering them with Direct2D. Each copy
 * request goes to a buffered device context, whose render target starts as a
 * targetEdge-by-targetEdge square with premultiplied BGRA pixels. During a render, the buffered
 * context calls back through this object's IDirect2DDrawer members, and each of those forwards to
 * a protected virtual hook that subclasses override. Cancellation is polled through a token that
 * reads the overridable IsCancellationRequested property.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Direct2D1
{
    internal abstract class Direct2DBitmapSourceBgra32
        : BitmapSourceBase<ColorBgra32>, IDirect2DDrawer
    {
        /// <summary>
        /// Owns the device context and render target; it is not readonly because Dispose frees it
        /// through a ref argument.
        /// </summary>
        private BufferedDeviceContext bufferedDeviceContext;
        /// <summary>
        /// The lambda reads IsCancellationRequested each time the token is polled, so an override's
        /// current value is seen, not the value at construction.
        /// </summary>
        private readonly ICancellationToken cancelToken;

        public IDeviceContext DeviceContext => this.bufferedDeviceContext.DeviceContext;

        public SizeInt32 TargetSize
        {
            get => this.bufferedDeviceContext.TargetSize;

            set => this.bufferedDeviceContext.TargetSize = value;
        }

        protected Direct2DBitmapSourceBgra32(
            IDirect2DFactory factory,
            SizeInt32 size,
            int targetEdge,
            IDeviceContextParameters dcParams)
            : this(factory, size.width, size.height, targetEdge, dcParams)
        {
        }

        protected Direct2DBitmapSourceBgra32(
            IDirect2DFactory factory,
            int width,
            int height,
            int targetEdge,
            IDeviceContextParameters dcParams)
            : base(new SizeInt32(width, height))
        {
            // Only width and height are checked; targetEdge goes to the buffered context
            // unvalidated.
            Validate.Begin()
                .IsPositive(width, nameof(width))
                .IsPositive(height, nameof(height))
                .Check();

            // The Pbgra32 target format matches the ColorPbgra32 destination used in OnCopyPixels,
            // and OnCreateTargetPostProcessImage is passed so subclasses can substitute the target
            // image.
            this.bufferedDeviceContext = new BufferedDeviceContext(
                factory,
                new SizeInt32(targetEdge, targetEdge),
                dcParams,
                DevicePixelFormats.Pbgra32,
                OnCreateTargetPostProcessImage);

            this.cancelToken = CancellationTokenUtil.Create(() => IsCancellationRequested);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bufferedDeviceContext, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// The base never cancels; subclasses override this to stop a render early.
        /// </summary>
        protected virtual bool IsCancellationRequested => false;

        /// <summary>
        /// Exposes the same lock object the buffered context holds, so outside code can serialize
        /// its work with rendering.
        /// </summary>
        internal CriticalSection RenderSync => this.bufferedDeviceContext.RenderSync;

        /// <summary>
        /// The destination is handed over typed as premultiplied BGRA to match the target, and this
        /// object is passed as the drawer the render calls back into.
        /// </summary>
        protected override void OnCopyPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 srcOffset)
        {
            this.bufferedDeviceContext.Render(
                dst.Cast<ColorPbgra32>(),
                srcOffset,
                this,
                this.cancelToken);
        }

        /// <summary>
        /// Explicit interface members forward to protected virtuals so subclasses hook rendering
        /// without making the interface public on the class.
        /// </summary>
        void IDirect2DDrawerBase.SetDeviceContext(IDeviceContext deviceContext)
        {
            OnSetDeviceContext(deviceContext);
        }

        protected virtual void OnSetDeviceContext(IDeviceContext deviceContext)
        {
        }

        void IDirect2DDrawer.BeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect)
        {
            OnBeforeDraw(deviceContext, renderRect);
        }

        protected virtual void OnBeforeDraw(IDeviceContext deviceContext, RectInt32 renderRect)
        {
        }

        void IDirect2DDrawer.Draw(IDeviceContext deviceContext, RectInt32 clipRect)
        {
            OnDraw(deviceContext, clipRect);
        }

        protected virtual void OnDraw(IDeviceContext deviceContext, RectInt32 clipRect)
        {
        }

        void IDirect2DDrawerBase.AfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
        {
            OnAfterDraw(deviceContext, renderRect);
        }

        protected virtual void OnAfterDraw(IDeviceContext deviceContext, RectInt32 renderRect)
        {
        }

        /// <summary>
        /// By default the image passes through unchanged, returned as a new reference from
        /// CreateRef rather than as the argument itself.
        /// </summary>
        protected virtual IDeviceImage OnCreateTargetPostProcessImage(
            IDeviceContext deviceContext,
            IDeviceImage image)
        {
            return image.CreateRef();
        }

        void IDirect2DDrawerBase.InvalidateDeviceResources()
        {
            OnInvalidateDeviceResources();
        }

        protected virtual void OnInvalidateDeviceResources()
        {
        }
    }
}
