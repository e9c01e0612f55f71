/*
 * Presents a native ID2D1StrokeStyle1 as a D2D1StrokeStyle1 that also exposes IObjectRefProxy
 * members. The constructor stores the options and lets ComObjectRefProxyHelper fill the inner and
 * cleanup references. Dispose hands those references back to the same helper before base.Dispose
 * runs.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1StrokeStyle1Proxy
        : D2D1StrokeStyle1
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1StrokeStyle1Proxy(
            IObjectRef? innerRef,
            ID2D1StrokeStyle1* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // disposing is passed through unchanged, so the helper can tell an explicit Dispose
            // call from finalization, as in the standard dispose pattern.
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
