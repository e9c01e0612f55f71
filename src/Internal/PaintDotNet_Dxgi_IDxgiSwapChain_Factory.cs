/*
 * Turns a raw COM pointer into a swap chain wrapper or proxy across five candidates:
 * DxgiSwapChain4, 3, 2, 1 and finally the base DxgiSwapChain. The first non-null result wins, and
 * null is returned only when all five fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSwapChain_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Highest numbers are tried first, so the base DxgiSwapChain is built only when every
        /// numbered variant returns null. Moving it earlier would stop the numbered variants from
        /// being reached whenever it succeeds.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSwapChain4.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain3.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain2.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain1.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSwapChain.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Mirrors the five-step order of TryCreateWrapper, passing innerRef and proxyOptions
        /// unchanged to each attempt.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSwapChain4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSwapChain.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
