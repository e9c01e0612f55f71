/*
 * Wraps a raw COM IUnknown pointer as a ComObjectRef that also acts as a proxy over another object
 * reference. The constructor hands its inner and cleanup reference fields to
 * ComObjectRefProxyHelper by ref, so the helper sets them from the options. Dispose hands the same
 * fields back to that helper before the base class disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop.Proxies
{
    internal sealed class ComObjectRefProxy
        : ComObjectRef,
          IObjectRefProxy
    {
        private IObjectRef? innerRef;
        private IObjectRef? cleanupRef;
        /// <summary>
        /// Stored so Dispose gives the helper the same options that the constructor did.
        /// </summary>
        private readonly ObjectRefProxyOptions proxyOptions;

        public unsafe ComObjectRefProxy(IObjectRef innerRef, TerraFX.Interop.Windows.IUnknown* pObject, ObjectRefProxyOptions proxyOptions)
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
