/*
 * Turns a raw COM pointer into a DCompositionSurfaceFactory wrapper or proxy by delegating both
 * paths to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionSurfaceFactory_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The untyped pointer is only reinterpreted as a TerraFX IUnknown pointer, and
            // TryCreate's null, if any, is returned unchanged.
            return PaintDotNet.DirectComposition.DCompositionSurfaceFactory.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same pointer cast, forwarding innerRef and proxyOptions exactly as
            // received.
            return PaintDotNet.DirectComposition.DCompositionSurfaceFactory.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
