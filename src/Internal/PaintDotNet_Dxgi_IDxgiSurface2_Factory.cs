/*
 * Builds a DxgiSurface2 wrapper or proxy for a raw COM pointer, with no fallback type.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSurface2_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// DxgiSurface2.TryCreate's result, null included, is returned directly.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSurface2.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Forwards innerRef and proxyOptions unchanged, and a null result propagates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSurface2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
