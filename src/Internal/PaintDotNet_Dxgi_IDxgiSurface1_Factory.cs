/*
 * Resolves a raw COM pointer to a DxgiSurface2 or DxgiSurface1 wrapper or proxy. DxgiSurface2 is
 * preferred, and the result is null when both fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSurface1_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Because ?? short-circuits, DxgiSurface1.TryCreate runs only after DxgiSurface2.TryCreate
        /// returns null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSurface2.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSurface1.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same two-step preference as TryCreateWrapper, with innerRef and proxyOptions passed to
        /// both candidates.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSurface2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSurface1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
