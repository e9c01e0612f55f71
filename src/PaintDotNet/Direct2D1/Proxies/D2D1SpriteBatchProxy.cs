/*
 * Presents a native ID2D1SpriteBatch as a D2D1SpriteBatch that is also an IObjectRefProxy,
 * carrying an optional inner reference and proxy options. ComObjectRefProxyHelper sets up the
 * inner and cleanup references at construction and handles them again on disposal.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed unsafe class D2D1SpriteBatchProxy
        : D2D1SpriteBatch
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public D2D1SpriteBatchProxy(
            IObjectRef? innerRef,
            ID2D1SpriteBatch* pObject,
            ObjectRefProxyOptions proxyOptions
            ) : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // Both reference fields are passed by ref because the helper, not this class, decides
            // what they hold.
            ComObjectRefProxyHelper.Initialize(this, innerRef, ref this.innerRef, proxyOptions, ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);

            // Base disposal runs after the helper, so the helper sees the proxy before the base
            // class disposes it.
            base.Dispose(disposing);
        }

        public IObjectRef? InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
