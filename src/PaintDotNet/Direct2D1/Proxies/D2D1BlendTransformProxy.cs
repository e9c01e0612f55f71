/*
 * Wraps a native ID2D1BlendTransform pointer as a D2D1BlendTransform that also serves as an
 * IObjectRefProxy. The base wrapper holds the pointer, and ComObjectRefProxyHelper manages the
 * proxy references.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1BlendTransformProxy
        : D2D1BlendTransform,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1BlendTransformProxy(
            IObjectRef innerRef,
            ID2D1BlendTransform* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // The helper runs first, while the base wrapper is still undisposed. It gets the
            // fields by ref so it can change or clear them before base.Dispose is called.
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;
    }
}
