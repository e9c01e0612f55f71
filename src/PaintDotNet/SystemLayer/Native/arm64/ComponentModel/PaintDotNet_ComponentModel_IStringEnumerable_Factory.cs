/*
 * Serves string enumerables to ComObjectRefFactory lookups by passing both operations to the
 * string-enumerable adapter helpers on ComObjectRef and returning their result, which may be null.
 */
using System;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class PaintDotNet_ComponentModel_IStringEnumerable_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// Proxies innerRef through the string-enumerable adapter, with pUnknown and proxyOptions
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
                proxy = ComObjectRef.TryCreateProxy_ComObjectRefStringEnumerableAdapter(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        /// <summary>
        /// Wraps the raw IUnknown pointer through the same string adapter.
        /// </summary>
        public override unsafe IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? r = null;
            if (r is null)
            {
                r = ComObjectRef.TryCreateWrapper_ComObjectRefStringEnumerableAdapter(pUnknown);
            }
            return r;
        }
    }
}
