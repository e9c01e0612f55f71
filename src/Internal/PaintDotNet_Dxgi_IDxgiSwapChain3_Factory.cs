/*
 * Resolves a raw COM pointer to a DxgiSwapChain4 or DxgiSwapChain3 wrapper or proxy, with
 * DxgiSwapChain4 preferred. The result is null when both fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain3_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// DxgiSwapChain3.TryCreate runs only when DxgiSwapChain4.TryCreate returns null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSwapChain4.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain3.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same two-step preference as TryCreateWrapper, forwarding innerRef and proxyOptions
        /// unchanged.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSwapChain4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
