/*
 * Wraps a native WinRT IInspectable pointer as a WinRTInspectable while acting as a proxy for
 * another IObjectRef. ComObjectRefProxyHelper sets up and tears down the innerRef and cleanupRef
 * fields by reference, and disposal calls the helper before the base class's own Dispose.
 */
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.WinRT;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed unsafe class WinRTInspectableProxy
        : WinRTInspectable
        , IObjectRefProxy
        , IDisposable
    {
        private IObjectRef innerRef;
        /// <summary>
        /// Nullable, and written only through the helper.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public WinRTInspectableProxy(IObjectRef innerRef, IInspectable* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before the helper runs, because the helper also receives this object.
            this.proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(
                this,
                innerRef,
                ref this.innerRef,
                proxyOptions,
                ref this.cleanupRef);
        }

        protected override void Dispose(bool disposing)
        {
            // Runs before base.Dispose, while the fields hold what the helper set.
            ComObjectRefProxyHelper.OnDispose(
                this,
                ref this.innerRef,
                this.proxyOptions,
                ref this.cleanupRef,
                disposing);

            base.Dispose(disposing);
        }

        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
