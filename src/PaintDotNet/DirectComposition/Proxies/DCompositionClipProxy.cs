/*
 * Holds a native IDCompositionClip pointer through the DCompositionClip base and proxies another
 * IObjectRef alongside it. ComObjectRefProxyHelper sets up the inner and cleanup references at
 * construction and tears them down in Dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionClipProxy
        : DCompositionClip,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionClipProxy(
            IObjectRef innerRef,
            IDCompositionClip* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Both fields are passed by ref here and are still null, since nothing has assigned
            // them yet; the helper can write into them through those refs.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref cleanupRef);
        }

        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;

        protected unsafe override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }
    }
}
