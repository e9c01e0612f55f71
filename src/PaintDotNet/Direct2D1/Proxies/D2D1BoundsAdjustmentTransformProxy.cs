/*
 * Wraps a native ID2D1BoundsAdjustmentTransform pointer as a D2D1BoundsAdjustmentTransform that
 * also serves as an IObjectRefProxy. ComObjectRefProxyHelper handles the proxy references on
 * creation and disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1BoundsAdjustmentTransformProxy
        : D2D1BoundsAdjustmentTransform,
          IObjectRefProxy
    {
        private IObjectRef innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1BoundsAdjustmentTransformProxy(
            IObjectRef innerRef,
            ID2D1BoundsAdjustmentTransform* pObject,
            ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // this.innerRef is needed because the parameter shadows the field. The field is filled
            // only by the helper through this ref, not by a plain assignment.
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
