/*
 * Wraps a native IEnumUnknown pointer as an ObjectRefEnumerable while also acting as a proxy for
 * another IObjectRef. ComObjectRefProxyHelper receives the innerRef and cleanupRef fields by
 * reference and handles their setup and teardown. Disposal runs the helper before the base class's
 * own Dispose.
 */
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed unsafe class ObjectRefEnumerableProxy
        : ObjectRefEnumerable
        , IObjectRefProxy
        , IDisposable
    {
        private IObjectRef innerRef;
        /// <summary>
        /// Nullable, and filled only through the helper.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public ObjectRefEnumerableProxy(IObjectRef innerRef, IEnumUnknown* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Stored before the helper runs, because the helper is given this object as well as
            // the options.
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
            // Runs before base.Dispose, while both fields still hold what the helper set.
            ComObjectRefProxyHelper.OnDispose(
                this,
                ref this.innerRef,
                this.proxyOptions,
                ref this.cleanupRef,
                disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns whatever the helper last wrote to the field.
        /// </summary>
        public IObjectRef InnerRef => this.innerRef;
        public ObjectRefProxyOptions ProxyOptions => this.proxyOptions;
    }
}
