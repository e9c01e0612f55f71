/*
 * Creates a proxy or wrapper for IDxgiAdapter4 by forwarding straight to the matching ComObjectRef
 * methods, with no fallback to any other type. Whatever those methods return, null included, is
 * handed back, and interfaceType is never read.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiAdapter4_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // innerRef, pUnknown and proxyOptions pass through unchanged.
            IObjectRefProxy? proxy = ComObjectRef.TryCreateProxy_IDxgiAdapter4(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper = ComObjectRef.TryCreateWrapper_IDxgiAdapter4(pUnknown);

            return wrapper;
        }
    }
}
