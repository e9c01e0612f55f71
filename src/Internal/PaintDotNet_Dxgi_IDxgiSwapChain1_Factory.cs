/*
 * Turns a raw COM pointer into a swap chain wrapper or proxy. It tries DxgiSwapChain4, 3, 2 and
 * then 1, and returns the first non-null result. The result is null when every candidate fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain1_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Each step runs only after the previous TryCreate returned null, so the highest-numbered
        /// type that accepts the pointer is chosen. Reordering the chain changes the wrapper type
        /// callers get.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSwapChain4.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain3.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain2.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain1.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Uses the same four-step order as TryCreateWrapper and passes innerRef and proxyOptions
        /// unchanged to each attempt.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSwapChain4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
