/*
 * Wraps a raw COM pointer as a DCompositionTurbulenceEffect, either directly or as a proxy over an
 * existing reference, through that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTurbulenceEffect_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Performs only a cast to a TerraFX IUnknown pointer, so any null from TryCreate
            // reaches the caller unchanged.
            return PaintDotNet.DirectComposition.DCompositionTurbulenceEffect.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The same cast is applied, and innerRef and proxyOptions are forwarded exactly as
            // received.
            return PaintDotNet.DirectComposition.DCompositionTurbulenceEffect.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
