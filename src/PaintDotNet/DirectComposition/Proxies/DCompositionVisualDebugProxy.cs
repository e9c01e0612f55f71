/*
 * Debug visual wrapper that holds a native IDCompositionVisualDebug pointer and a managed inner
 * reference. ComObjectRefProxyHelper initializes the reference fields in the constructor and
 * handles them again in Dispose, before the base wrapper disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using static TerraFX.Interop.Windows.Windows;
using DirectX = TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectComposition.Proxies
{
    internal sealed unsafe class DCompositionVisualDebugProxy
        : DCompositionVisualDebug
        , IObjectRefProxy
    {
        /// <summary>
        /// Filled by the helper from the constructor argument, and read back through InnerRef.
        /// </summary>
        private IObjectRef? innerRef;

        private IObjectRef? cleanupRef;

        private readonly ObjectRefProxyOptions proxyOptions;

        public DCompositionVisualDebugProxy(IObjectRef innerRef, DirectX.IDCompositionVisualDebug* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, out this.innerRef, proxyOptions, out this.cleanupRef);
        }

        public IObjectRef InnerRef => this.innerRef!;

        /// <summary>
        /// Set once in the constructor; both helper calls receive this same value.
        /// </summary>
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(this, ref this.innerRef, this.proxyOptions, ref this.cleanupRef, disposing);
            base.Dispose(disposing);
        }
    }
}
