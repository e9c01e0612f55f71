/*
 * Supplies a proxy or wrapper for a COM object. It first tries the IDxgiAdapter4 type through the
 * generic ComObjectRef calls. If that gives nothing, it falls back to the IDxgiAdapter3-specific
 * calls. The proxy and wrapper paths follow the same order, and neither reads the interfaceType
 * argument.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter3_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // A non-null result ends the search here. Only null falls through to the IDxgiAdapter3
            // creator, so this order decides which result wins.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IDxgiAdapter4),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IDxgiAdapter3(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper;
            // The wrapper search uses the same order as the proxy path: IDxgiAdapter4 first, then
            // IDxgiAdapter3 only when this call returns null.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IDxgiAdapter4));

            if (wrapper is not null)
            {
                return wrapper;
            }

            // If this call also returns null, that null goes back to the caller.
            wrapper = ComObjectRef.TryCreateWrapper_IDxgiAdapter3(pUnknown);

            return wrapper;
        }
    }
}
