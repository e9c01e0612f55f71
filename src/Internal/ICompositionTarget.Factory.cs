/*
 * Creates a DCompositionTarget wrapper or proxy for a raw COM pointer, with both paths delegating
 * to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTarget_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Reinterprets the void pointer as a TerraFX IUnknown pointer and returns TryCreate's
            // result as is, including null.
            return PaintDotNet.DirectComposition.DCompositionTarget.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The same cast is applied, with innerRef and proxyOptions forwarded as given; a null
            // result reaches the caller unchanged.
            return PaintDotNet.DirectComposition.DCompositionTarget.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
