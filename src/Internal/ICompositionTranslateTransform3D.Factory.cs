/*
 * Turns a raw COM pointer into a DCompositionTranslateTransform3D wrapper or proxy by delegating
 * both paths to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTranslateTransform3D_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The pointer is only reinterpreted as a TerraFX IUnknown pointer, and TryCreate's
            // result, null included, comes back as is.
            return PaintDotNet.DirectComposition.DCompositionTranslateTransform3D.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Mirrors the wrapper path's cast and forwards innerRef and proxyOptions as received;
            // null means no proxy was made.
            return PaintDotNet.DirectComposition.DCompositionTranslateTransform3D.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
