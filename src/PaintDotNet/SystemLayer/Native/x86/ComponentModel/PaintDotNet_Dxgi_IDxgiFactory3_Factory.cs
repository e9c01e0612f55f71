/*
 * Supplies a proxy or wrapper by trying IDxgiFactory4 with the generic ComObjectRef calls, then
 * the IDxgiFactory3-specific calls. Each path returns the first non-null result, and interfaceType
 * does not influence the choice. Null from both steps is passed back as null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiFactory3_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // A non-null IDxgiFactory4 result returns at once. The IDxgiFactory3 creator below
            // runs only on null.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IDxgiFactory4),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IDxgiFactory3(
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
            // The wrapper search follows the proxy order, IDxgiFactory4 then IDxgiFactory3.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IDxgiFactory4));

            if (wrapper is not null)
            {
                return wrapper;
            }

            wrapper = ComObjectRef.TryCreateWrapper_IDxgiFactory3(pUnknown);

            return wrapper;
        }
    }
}
