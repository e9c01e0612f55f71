/*
 * Proxies an IObjectRef while its DCompositionBrightnessEffect base holds the native
 * IDCompositionBrightnessEffect pointer. ComObjectRefProxyHelper links the two at construction by
 * filling the inner and cleanup references, and unlinks them in Dispose before control passes to
 * the base.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionBrightnessEffectProxy
        : DCompositionBrightnessEffect,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionBrightnessEffectProxy(
            IObjectRef innerRef,
            IDCompositionBrightnessEffect* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Stored first because the helper is handed this and may read ProxyOptions during
            // Initialize.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, out this.innerRef, proxyOptions, out cleanupRef);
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
