/*
 * Creates a DCompositionRectangleClip wrapper or proxy for a raw COM pointer, with both paths
 * delegating to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionRectangleClip_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The untyped pointer is only cast to a TerraFX IUnknown pointer, and a null result
            // from TryCreate is handed back unchanged.
            return PaintDotNet.DirectComposition.DCompositionRectangleClip.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Forwards innerRef and proxyOptions as given after the same cast, so any rejection
            // surfaces here as null.
            return PaintDotNet.DirectComposition.DCompositionRectangleClip.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
