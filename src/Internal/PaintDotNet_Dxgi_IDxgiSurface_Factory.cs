/*
 * Turns a raw COM pointer into a surface wrapper or proxy. It tries DxgiSurface2, then
 * DxgiSurface1, then DxgiSurface, and the first non-null result wins. Null is returned only when
 * all three fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiSurface_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// The ?? chain stops at the first non-null result, so the base DxgiSurface is reached only
        /// after both newer types return null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiSurface2.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSurface1.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiSurface.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Mirrors the three-step order of TryCreateWrapper, forwarding innerRef and proxyOptions
        /// to each candidate.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiSurface2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSurface1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiSurface.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
