/*
 * Produces a DCompositionMatrixTransform3D wrapper or proxy from a raw COM pointer by delegating
 * both paths to that type's static TryCreate methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionMatrixTransform3D_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Reinterprets the untyped pointer as a TerraFX IUnknown pointer and returns
            // TryCreate's result as is, including null.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform3D.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Takes the same cast as TryCreateWrapper and passes innerRef and proxyOptions through
            // unchanged; a null proxy is returned to the caller.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform3D.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
