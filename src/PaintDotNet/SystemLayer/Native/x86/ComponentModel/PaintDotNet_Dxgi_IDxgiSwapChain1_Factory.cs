/*
 * Creates a proxy or wrapper for IDxgiSwapChain1 by delegating directly to the matching
 * ComObjectRef methods, with no other type tried. Their result, null included, is returned as is,
 * and interfaceType is not consulted.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain1_Factory
        : ComObjectRefFactory
    {
        public sealed override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // The three arguments are forwarded exactly as received.
            IObjectRefProxy? proxy = ComObjectRef.TryCreateProxy_IDxgiSwapChain1(
                innerRef,
                pUnknown,
                proxyOptions);

            return proxy;
        }

        public sealed override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? wrapper = ComObjectRef.TryCreateWrapper_IDxgiSwapChain1(pUnknown);

            return wrapper;
        }
    }
}
