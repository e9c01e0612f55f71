/*
 * Ties a native IDCompositionArithmeticCompositeEffect, wrapped by its managed base, to another
 * object reference as an IObjectRefProxy. ComObjectRefProxyHelper sets up and tears down that
 * link: Initialize produces the inner and cleanup references, and OnDispose takes them back before
 * the base is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionArithmeticCompositeEffectProxy
        : DCompositionArithmeticCompositeEffect,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionArithmeticCompositeEffectProxy(
            IObjectRef innerRef,
            IDCompositionArithmeticCompositeEffect* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // innerRef is the reference that InnerRef exposes, while cleanupRef is kept only for
            // the later OnDispose call.
            ComObjectRefProxyHelper.Initialize(this, innerRef, out this.innerRef, proxyOptions, out this.cleanupRef);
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
