/*
 * Wraps a COM pointer given as a DirectComposition visual by trying four visual types in a fixed
 * order: DCompositionVisual3, DCompositionVisualDebug, DCompositionVisual2, then
 * DCompositionVisual. The first type whose TryCreate returns non-null is used, and the proxy path
 * follows the same order.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionVisual_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Later calls run only after earlier ones return null. For a pointer that
            // DCompositionVisual3 and DCompositionVisualDebug reject but DCompositionVisual2
            // accepts, the third call returns the wrapper and DCompositionVisual.TryCreate is
            // never reached. Null comes back only when all four fail.
            return PaintDotNet.DirectComposition.DCompositionVisual3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionVisualDebug.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionVisual2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionVisual.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same four types in the same order as TryCreateWrapper, passing innerRef and
            // proxyOptions unchanged to each call.
            return PaintDotNet.DirectComposition.DCompositionVisual3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionVisualDebug.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionVisual2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionVisual.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
