/*
 * Builds a DxgiResource1 wrapper or proxy for a raw COM pointer. Only that one type is tried.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiResource1_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Returns DxgiResource1.TryCreate's result directly, so null comes back when it fails.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiResource1.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions unchanged, and a null result propagates to the
        /// caller.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiResource1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
