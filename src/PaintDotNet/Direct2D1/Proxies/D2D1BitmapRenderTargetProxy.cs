/*
 * Wraps a native ID2D1BitmapRenderTarget pointer as a D2D1BitmapRenderTarget that also serves as
 * an IObjectRefProxy. ComObjectRefProxyHelper sets up its inner and cleanup references.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1BitmapRenderTargetProxy
        : D2D1BitmapRenderTarget,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1BitmapRenderTargetProxy(
            IObjectRef innerRef,
            ID2D1BitmapRenderTarget* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before the helper runs. The helper is handed this, so ProxyOptions already
            // returns the right value if the helper reads it from the object.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;
    }
}
