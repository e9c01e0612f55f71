/*
 * Builds a DCompositionScaleTransform wrapper or proxy for a raw COM pointer by handing the
 * pointer to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionScaleTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The untyped pointer is cast to a TerraFX IUnknown pointer with no check here, and
            // TryCreate's null passes straight back.
            return PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Applies the wrapper path's cast and forwards innerRef and proxyOptions untouched.
            return PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
