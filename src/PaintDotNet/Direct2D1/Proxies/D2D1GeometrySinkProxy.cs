using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// A D2D1GeometrySink over a native pointer, with its lifetime tied to innerRef through the shared proxy
    /// helper, as the other wrapper proxies have it.
    /// </summary>
    internal sealed unsafe class D2D1GeometrySinkProxy
        : D2D1GeometrySink,
          IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GeometrySinkProxy(
            IObjectRef? innerRef,
            ID2D1GeometrySink* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // The options are stored first because the helper consults them when it fills
            // innerRef and cleanupRef.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The proxy references are released before the base class frees the native object, on
            // both dispose paths.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
