/*
 * Wraps a native IPropertyBag2 pointer as a PropertyBag2 while acting as a proxy for another
 * IObjectRef. The alias below makes IPropertyBag2 mean the TerraFX native interface.
 * ComObjectRefProxyHelper sets up and tears down the innerRef and cleanupRef fields through
 * references. On disposal, the helper runs before the base class.
 */
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.ComponentModel.Proxies
{
    using IPropertyBag2 = TerraFX.Interop.Windows.IPropertyBag2;

    internal sealed unsafe class PropertyBag2Proxy
        : PropertyBag2
        , IObjectRefProxy
        , IDisposable
    {
        private IObjectRef innerRef;
        /// <summary>
        /// Nullable, and assigned only by the helper.
        /// </summary>
        private IObjectRef? cleanupRef;
        private readonly ObjectRefProxyOptions proxyOptions;

        public PropertyBag2Proxy(IObjectRef innerRef, IPropertyBag2* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            // Assigned before the helper call, because the helper also receives this object.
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
            // Called before base.Dispose, so the helper sees the fields it set at construction.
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
