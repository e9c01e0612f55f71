/*
 * Supplies a proxy or wrapper by trying IDxgiFactory3 through the generic ComObjectRef calls
 * first, then the IDxgiFactory2-specific calls. The first non-null result is returned and
 * interfaceType is never read. If both steps give null, null is returned.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiFactory2_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? proxy;
            // This attempt gates the fallback: the IDxgiFactory2 creator is reached only when this
            // returns null.
            proxy = ComObjectRef.TryCreateProxy2(
                innerRef,
                pUnknown,
                typeof(IDxgiFactory3),
                proxyOptions);

            if (proxy is not null)
            {
                return proxy;
            }

            proxy = ComObjectRef.TryCreateProxy_IDxgiFactory2(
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
            // The wrapper path keeps the same two-step order, IDxgiFactory3 then IDxgiFactory2.
            wrapper = ComObjectRef.TryCreateWrapper2(
                pUnknown,
                typeof(IDxgiFactory3));

            if (wrapper is not null)
            {
                return wrapper;
            }

            wrapper = ComObjectRef.TryCreateWrapper_IDxgiFactory2(pUnknown);

            return wrapper;
        }
    }
}
