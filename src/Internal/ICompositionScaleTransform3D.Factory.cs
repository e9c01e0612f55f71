/*
 * Produces a DCompositionScaleTransform3D wrapper or proxy from a raw COM pointer, with both paths
 * delegating to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionScaleTransform3D_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Reinterprets the void pointer as a TerraFX IUnknown pointer and returns whatever
            // TryCreate gives, including null.
            return PaintDotNet.DirectComposition.DCompositionScaleTransform3D.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same cast as TryCreateWrapper and forwards innerRef and proxyOptions as
            // given; a null proxy is returned unchanged.
            return PaintDotNet.DirectComposition.DCompositionScaleTransform3D.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
