/*
 * Resolves a raw COM pointer to a DxgiOutput6 or DxgiOutput5 wrapper or proxy. DxgiOutput6 is
 * preferred, and the result is null when both attempts fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiOutput5_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// DxgiOutput5.TryCreate runs only when DxgiOutput6.TryCreate returns null, because ??
        /// short-circuits.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiOutput6.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiOutput5.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same two-step preference as TryCreateWrapper, with innerRef and proxyOptions forwarded
        /// unchanged.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiOutput6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiOutput5.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
