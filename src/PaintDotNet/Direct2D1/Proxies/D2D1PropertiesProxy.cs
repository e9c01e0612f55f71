using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    /// <summary>
    /// A property-set wrapper over a native pointer, with its lifetime tied to innerRef through
    /// the shared proxy helper.
    /// </summary>
    internal sealed unsafe class D2D1PropertiesProxy
        : D2D1Properties,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1PropertiesProxy(
            IObjectRef innerRef,
            ID2D1Properties* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // proxyOptions are set first because the helper consults them when it fills innerRef
            // and cleanupRef.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The proxy references are released before the base class frees the native property set, on
            // both dispose paths.
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;
    }
}
