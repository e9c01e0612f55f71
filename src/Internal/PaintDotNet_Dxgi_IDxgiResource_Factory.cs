/*
 * Resolves a raw COM pointer to a DxgiResource1 or DxgiResource wrapper or proxy. DxgiResource1 is
 * preferred, and the result is null if both fail.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed unsafe class PaintDotNet_Dxgi_IDxgiResource_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// DxgiResource is only a fallback: it is tried only when DxgiResource1.TryCreate returns
        /// null.
        /// </summary>
        public sealed override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
        {
            return
                DxgiResource1.TryCreate((IUnknown*)pUnknown)
                    ?? DxgiResource.TryCreate((IUnknown*)pUnknown);
        }

        /// <summary>
        /// Keeps the same DxgiResource1-then-DxgiResource order as TryCreateWrapper, forwarding
        /// innerRef and proxyOptions.
        /// </summary>
        public sealed override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return
                DxgiResource1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                    ?? DxgiResource.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
