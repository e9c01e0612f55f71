/*
 * Wraps a native ID2D1Bitmap1 pointer as a D2D1Bitmap1 that also serves as an IObjectRefProxy.
 * ComObjectRefProxyHelper sets up its proxy references at construction and releases them on
 * disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1Bitmap1Proxy
        : D2D1Bitmap1,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        /// <summary>
        /// Passed by ref to the helper both in the constructor and in Dispose, so whatever the
        /// helper stores here at setup is what it sees again at teardown.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1Bitmap1Proxy(
            IObjectRef innerRef,
            ID2D1Bitmap1* pObject,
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
