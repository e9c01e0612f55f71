/*
 * Creates a proxy or wrapper for IDxgiFactory4 by forwarding directly to the matching ComObjectRef
 * methods, with no fallback type. Their result, null included, is returned unchanged, and
 * interfaceType is ignored.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiFactory4_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // innerRef, pUnknown and proxyOptions are forwarded exactly as received.
            IObjectRefProxy? proxy = ComObjectRef.TryCreateProxy_IDxgiFactory4(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper = ComObjectRef.TryCreateWrapper_IDxgiFactory4(pUnknown);

            return wrapper;
        }
    }
}
