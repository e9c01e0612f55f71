/*
 * Wraps a native IEnumString pointer as a StringEnumerable while also acting as a proxy for
 * another IObjectRef. ComObjectRefProxyHelper fills and tears down the innerRef and cleanupRef
 * fields through references, and disposal runs the helper before the base class's own Dispose.
 */
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed unsafe class StringEnumerableProxy
        : StringEnumerable
        , IObjectRefProxy
        , IDisposable
    {
        private IObjectRef innerRef;
        /// <summary>
        /// Nullable, and written only by the helper.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public StringEnumerableProxy(IObjectRef innerRef, IEnumString* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Set before the helper call, because the helper is also given this object.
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
            // Runs ahead of base.Dispose, while the fields still hold the helper's values.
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
