/*
 * Lets the enumerable adapter take part in ComObjectRefFactory lookups. Each override hands the
 * raw IUnknown pointer to the matching ComObjectRef helper and returns that helper's answer, null
 * included.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_ComponentModel_IObjectRefEnumerable_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// Proxies innerRef through the enumerable adapter, passing pUnknown and proxyOptions on
        /// unchanged.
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
                proxy = ComObjectRef.TryCreateProxy_ComObjectRefEnumerableAdapter(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        /// <summary>
        /// Wraps pUnknown through the same adapter, with no proxy options involved.
        /// </summary>
        public override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? r = null;
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper_ComObjectRefEnumerableAdapter(pUnknown);
            }
            return r;
        }
    }
}
