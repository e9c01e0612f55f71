/*
 * Wraps a native IDCompositionAffineTransform2DEffect pointer in the managed effect base, while
 * also standing in for another object reference as an IObjectRefProxy. ComObjectRefProxyHelper
 * handles the link: it fills innerRef and cleanupRef at construction, and Dispose hands both back
 * to it before the base is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionAffineTransform2DEffectProxy
        : DCompositionAffineTransform2DEffect,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionAffineTransform2DEffectProxy(
            IObjectRef innerRef,
            IDCompositionAffineTransform2DEffect* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before Initialize, so ProxyOptions already returns these options if the
            // helper reads it from this.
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
