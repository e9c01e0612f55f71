/*
 * Wraps a native ID2D1ColorContext1 pointer as a D2D1ColorContext1 that also serves as an
 * IObjectRefProxy. Proxy setup and release are delegated to ComObjectRefProxyHelper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1ColorContext1Proxy
        : D2D1ColorContext1,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1ColorContext1Proxy(
            IObjectRef innerRef,
            ID2D1ColorContext1* pObject,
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

        /// <summary>
        /// Returns whatever the helper last wrote into the field, so its value after disposal
        /// depends on what OnDispose did with it.
        /// </summary>
        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;
    }
}
