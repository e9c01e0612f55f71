/*
 * Wraps a raw COM pointer as a DCompositionSaturationEffect, either directly or as a proxy over an
 * existing reference, through that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionSaturationEffect_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Performs only a cast to a TerraFX IUnknown pointer, so a null from TryCreate reaches
            // the caller unchanged.
            return PaintDotNet.DirectComposition.DCompositionSaturationEffect.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same cast and forwards innerRef and proxyOptions exactly as received,
            // returning any null result.
            return PaintDotNet.DirectComposition.DCompositionSaturationEffect.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
