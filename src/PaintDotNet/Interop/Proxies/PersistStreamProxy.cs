/*
 * Wraps a native IPersistStream pointer as a PersistStream object that doubles as a proxy over
 * another object reference. The inner and cleanup reference fields are passed by ref to
 * ComObjectRefProxyHelper, which sets them up at construction from the options. In Dispose they go
 * back to that helper, with the same options, before the base class disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop.Proxies
{
    internal sealed class PersistStreamProxy
        : PersistStream,
          IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public unsafe PersistStreamProxy(IObjectRef innerRef, TerraFX.Interop.Windows.IPersistStream* pObject, ObjectRefProxyOptions proxyOptions)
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
