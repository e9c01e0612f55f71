/*
 * Creates a DCompositionShadowEffect wrapper or proxy for a raw COM pointer by forwarding the
 * pointer to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionShadowEffect_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The pointer is only cast to a TerraFX IUnknown pointer, so a null result from
            // TryCreate comes back unchanged.
            return PaintDotNet.DirectComposition.DCompositionShadowEffect.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Forwards innerRef and proxyOptions as received after the same cast, returning null
            // when no proxy results.
            return PaintDotNet.DirectComposition.DCompositionShadowEffect.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
