/*
 * Turns a raw COM pointer into a DCompositionRotateTransform3D wrapper or proxy by delegating both
 * paths to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionRotateTransform3D_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The pointer is reinterpreted as a TerraFX IUnknown pointer, and TryCreate's result,
            // null included, comes back unchanged.
            return PaintDotNet.DirectComposition.DCompositionRotateTransform3D.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Mirrors the wrapper path's cast, passing innerRef and proxyOptions through as
            // received; null means no proxy was made.
            return PaintDotNet.DirectComposition.DCompositionRotateTransform3D.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
