/*
 * Builds a DCompositionTableTransferEffect wrapper or proxy for a raw COM pointer by handing the
 * pointer to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTableTransferEffect_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The pointer is cast to a TerraFX IUnknown pointer with no check of its own, so
            // TryCreate alone decides the result and a null passes back.
            return PaintDotNet.DirectComposition.DCompositionTableTransferEffect.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Reuses the wrapper path's cast, and innerRef and proxyOptions go through untouched.
            return PaintDotNet.DirectComposition.DCompositionTableTransferEffect.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
