/*
 * Wraps a native ID2D1GradientStopCollection1 pointer as a proxy for another object reference. The
 * constructor gives the pointer to the base class, then the shared helper fills innerRef and
 * cleanupRef by reference according to the options. Dispose hands both fields back to that helper
 * before the base class disposes.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1.Proxies
{
    using Interop = PaintDotNet.Interop;

    /// <summary>
    /// Same proxy shape as D2D1DCRenderTargetProxy, for a gradient stop collection.
    /// </summary>
    internal sealed unsafe class D2D1GradientStopCollection1Proxy
        : D2D1GradientStopCollection1
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1GradientStopCollection1Proxy(IObjectRef innerRef, ID2D1GradientStopCollection1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            Interop.ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            Interop.ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// The null-forgiving operator assumes the helper assigned innerRef during construction.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
