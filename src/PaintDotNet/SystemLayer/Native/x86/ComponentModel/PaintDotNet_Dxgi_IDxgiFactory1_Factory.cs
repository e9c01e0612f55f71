/*
 * Supplies a proxy or wrapper by trying IDxgiFactory2 first with the generic ComObjectRef calls,
 * then falling back to the IDxgiFactory1-specific calls. Each path stops at the first non-null
 * result, and interfaceType plays no part in choosing.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiFactory1_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // A non-null IDxgiFactory2 proxy returns immediately. The IDxgiFactory1 creator runs
            // only on null, so reordering would change which result wins.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IDxgiFactory2),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IDxgiFactory1(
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
            // The wrapper path mirrors the proxy order: IDxgiFactory2 first, then IDxgiFactory1 on
            // null.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IDxgiFactory2));

            if (wrapper is not null)
            {
                return wrapper;
            }

            wrapper = ComObjectRef.TryCreateWrapper_IDxgiFactory1(pUnknown);

            return wrapper;
        }
    }
}
