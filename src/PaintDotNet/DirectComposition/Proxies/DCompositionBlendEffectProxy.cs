/*
 * Wraps a native IDCompositionBlendEffect pointer through the DCompositionBlendEffect base and
 * also proxies another IObjectRef. Beyond the base, the only state is the inner reference, a
 * cleanup reference and the options, all handled through ComObjectRefProxyHelper at construction
 * and disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionBlendEffectProxy
        : DCompositionBlendEffect,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionBlendEffectProxy(
            IObjectRef innerRef,
            IDCompositionBlendEffect* pObject,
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
            // The disposing flag is passed on as received, so the helper also runs when disposing
            // is false, and it runs before base.Dispose.
            ComObjectRefProxyHelper.OnDispose(this, ref innerRef, proxyOptions, ref cleanupRef, disposing);
            base.Dispose(disposing);
        }
    }
}
