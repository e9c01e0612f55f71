/*
 * Wraps a raw COM pointer as a DirectComposition surface object, trying the virtual-surface type
 * first and the plain surface type second, for both direct wrappers and proxies.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionSurface_Factory
        : ComObjectRefFactory
    {
        public override unsafe IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The ?? operator returns the first non-null result, so if both calls would succeed
            // the DCompositionVirtualSurface wrapper wins and DCompositionSurface.TryCreate is
            // never called. Null comes back only when both return null.
            return PaintDotNet.DirectComposition.DCompositionVirtualSurface.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionSurface.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Keeps the same order as TryCreateWrapper, so the virtual-surface proxy is tried
            // first and the plain surface proxy is tried only after a null.
            return PaintDotNet.DirectComposition.DCompositionVirtualSurface.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionSurface.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
