/*
 * Wraps a native IPersist pointer as a Persist object that also serves as a proxy over another
 * object reference. ComObjectRefProxyHelper receives the inner and cleanup reference fields by
 * ref. It sets them up from the options in the constructor and handles them again in Dispose
 * before the base class disposes. The same options are kept for both calls.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop.Proxies
{
    internal sealed class PersistProxy
        : Persist,
          IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public unsafe PersistProxy(IObjectRef innerRef, TerraFX.Interop.Windows.IPersist* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            this.proxyOptions = proxyOptions;

            ComObjectRefProxyHelper.Initialize(
                this,
                innerRef,
                ref this.innerRef,
                proxyOptions,
                ref cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            ComObjectRefProxyHelper.OnDispose(
                this,
                ref innerRef,
                proxyOptions,
                ref cleanupRef,
                disposing);

            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => innerRef!;

        public ObjectRefProxyOptions ProxyOptions => proxyOptions;
    }
}
