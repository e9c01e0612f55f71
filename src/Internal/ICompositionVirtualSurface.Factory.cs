/*
 * Builds a DCompositionVirtualSurface wrapper or proxy for a raw COM pointer by handing the
 * pointer to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionVirtualSurface_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The untyped pointer is cast to a TerraFX IUnknown pointer with no check here, so
            // TryCreate decides the result and its null passes back.
            return PaintDotNet.DirectComposition.DCompositionVirtualSurface.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Applies the same cast and forwards innerRef and proxyOptions untouched, returning
            // null when no proxy results.
            return PaintDotNet.DirectComposition.DCompositionVirtualSurface.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
