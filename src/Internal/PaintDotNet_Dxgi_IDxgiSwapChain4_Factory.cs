/*
 * Builds a DxgiSwapChain4 wrapper or proxy for a raw COM pointer, with no fallback type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain4_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// DxgiSwapChain4.TryCreate's result, null included, is returned directly.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DxgiSwapChain4.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions, and a null result propagates to the caller.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSwapChain4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
