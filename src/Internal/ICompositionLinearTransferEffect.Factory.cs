/*
 * Turns a raw COM pointer into a DCompositionLinearTransferEffect object, either as a direct
 * wrapper or as a proxy over an existing reference, by forwarding the pointer to that type's
 * static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionLinearTransferEffect_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The void pointer is only reinterpreted as a TerraFX IUnknown pointer, and any null
            // from TryCreate is returned unchanged.
            return PaintDotNet.DirectComposition.DCompositionLinearTransferEffect.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same pointer cast, and forwards innerRef and proxyOptions exactly as
            // received.
            return PaintDotNet.DirectComposition.DCompositionLinearTransferEffect.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
