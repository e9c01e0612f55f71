/*
 * Turns a raw COM pointer into a DxgiSwapChain4, 3 or 2 wrapper or proxy, preferring the highest
 * number, and returns null if all three fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain2_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// The chain stops at DxgiSwapChain2, so a pointer that only DxgiSwapChain1 accepts yields
        /// null here.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSwapChain4.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain3.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain2.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same three-step order as TryCreateWrapper, with innerRef and proxyOptions forwarded to
        /// each candidate.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSwapChain4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
