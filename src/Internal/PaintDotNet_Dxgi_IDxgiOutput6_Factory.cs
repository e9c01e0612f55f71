/*
 * Builds a DxgiOutput6 wrapper or proxy for a raw COM pointer, with no fallback to other output
 * types.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiOutput6_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Whatever DxgiOutput6.TryCreate returns, including null, goes straight to the caller.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return DxgiOutput6.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions, and a null result is returned as is.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiOutput6.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
