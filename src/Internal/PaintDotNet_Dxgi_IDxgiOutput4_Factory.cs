/*
 * Turns a raw COM pointer into a DxgiOutput6, DxgiOutput5 or DxgiOutput4 wrapper or proxy, in that
 * order of preference, and returns null if all three return null.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiOutput4_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// The chain ends at DxgiOutput4, so a pointer that only DxgiOutput3 accepts gives null
        /// here.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiOutput6.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput5.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput4.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Follows the same three-step order as TryCreateWrapper, passing innerRef and proxyOptions
        /// through to each attempt.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiOutput6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
