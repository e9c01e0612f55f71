/*
 * Pairs a native IDCompositionAnimation pointer, held by the DCompositionAnimation base, with a
 * second IObjectRef that it proxies. The constructor lets ComObjectRefProxyHelper set innerRef and
 * cleanupRef, and Dispose returns both to that helper first.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionAnimationProxy
        : DCompositionAnimation,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionAnimationProxy(
            IObjectRef innerRef,
            IDCompositionAnimation* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, out this.innerRef, proxyOptions, out cleanupRef);
        }

        public IObjectRef InnerRef => innerRef;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;

        protected unsafe override void Dispose(bool disposing)
        {
            // Both fields are passed by ref so the helper can clear or replace them, and this call
            // completes before base.Dispose is reached.
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }
    }
}
