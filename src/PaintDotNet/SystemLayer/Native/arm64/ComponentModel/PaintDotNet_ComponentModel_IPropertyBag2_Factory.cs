/*
 * Routes ComObjectRefFactory requests for IPropertyBag2 to the IPropertyBag2 helpers on
 * ComObjectRef and returns whatever proxy or wrapper they produce, or null.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_ComponentModel_IPropertyBag2_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// Hands innerRef, pUnknown and proxyOptions to the IPropertyBag2 proxy helper unchanged.
        /// </summary>
        public override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateProxy_IPropertyBag2(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        /// <summary>
        /// Builds the IObjectRef wrapper from the raw pointer alone; a null from the helper reaches
        /// the caller as is.
        /// </summary>
        public override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? r = null;
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper_IPropertyBag2(pUnknown);
            }
            return r;
        }
    }
}
