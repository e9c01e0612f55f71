/*
 * Wraps a native ID2D1BitmapBrush1 pointer as a D2D1BitmapBrush1 that also serves as an
 * IObjectRefProxy. Proxy setup and release go through ComObjectRefProxyHelper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1BitmapBrush1Proxy
        : D2D1BitmapBrush1,
          IObjectRefProxy
    {
        /// <summary>
        /// Not readonly and never assigned directly. The constructor's parameter of the same name
        /// goes to the helper, which writes this field through the ref it is given.
        /// </summary>
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1BitmapBrush1Proxy(
            IObjectRef innerRef,
            ID2D1BitmapBrush1* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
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
