/*
 * Builds a DCompositionMatrixTransform wrapper or proxy for a raw COM pointer by handing the
 * pointer to that type's static TryCreate and TryCreateProxy methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionMatrixTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The pointer is cast to a TerraFX IUnknown pointer with no check of its own, so
            // whether a wrapper results rests entirely on TryCreate, and null passes straight
            // back.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Reuses the wrapper path's cast and forwards innerRef and proxyOptions untouched.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
