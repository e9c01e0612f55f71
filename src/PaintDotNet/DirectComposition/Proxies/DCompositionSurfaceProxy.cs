/*
 * Surface wrapper that pairs the native IDCompositionSurface pointer with an inner IObjectRef.
 * Both reference fields are handled by ComObjectRefProxyHelper, which fills them in the
 * constructor and receives them again when the object is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using static TerraFX.Interop.Windows.Windows;
using DirectX = TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionSurfaceProxy
        : DCompositionSurface
        , IObjectRefProxy
    {
        private IObjectRef? innerRef;

        private IObjectRef? cleanupRef;

        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionSurfaceProxy(IObjectRef innerRef, DirectX.IDCompositionSurface* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            // proxyOptions is stored first, and the same value goes to the helper here and in
            // Dispose.
            ComObjectRefProxyHelper.Initialize(this, innerRef, out this.innerRef, proxyOptions, out this.cleanupRef);
        }

        public IObjectRef InnerRef => this.innerRef!;

        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }
    }
}
