/*
 * Supplies a proxy or wrapper by trying IDxgiDevice1 first through the generic ComObjectRef calls,
 * then the IDxgiDevice-specific ones. Each path returns the first non-null result. Null from both
 * steps comes back as null, and interfaceType is not read.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiDevice_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // The IDxgiDevice1 attempt must stay first: the IDxgiDevice creator below runs only
            // when this returns null.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IDxgiDevice1),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IDxgiDevice(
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
            // Same ordering as the proxy path. A non-null IDxgiDevice1 wrapper returns at once,
            // skipping the IDxgiDevice call.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IDxgiDevice1));

            if (wrapper is not null)
            {
                return wrapper;
            }

            wrapper = ComObjectRef.TryCreateWrapper_IDxgiDevice(pUnknown);

            return wrapper;
        }
    }
}
