/*
 * Wraps a native ID2D1BorderTransform pointer as a D2D1BorderTransform that also serves as an
 * IObjectRefProxy. The proxy references are set up and released through ComObjectRefProxyHelper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1BorderTransformProxy
        : D2D1BorderTransform,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        /// <summary>
        /// May stay null. The field is nullable, and only the helper writes it, through the ref
        /// passed at construction and again at disposal.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1BorderTransformProxy(
            IObjectRef innerRef,
            ID2D1BorderTransform* pObject,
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
