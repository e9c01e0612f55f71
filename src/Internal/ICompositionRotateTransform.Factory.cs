/*
 * Maps a raw COM pointer to a DCompositionRotateTransform wrapper or proxy by passing it to that
 * type's static TryCreate and TryCreateProxy methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionRotateTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Casts the void pointer to a TerraFX IUnknown pointer without inspecting it, leaving
            // all acceptance to TryCreate, whose null result is returned as is.
            return PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The same cast is applied, and innerRef and proxyOptions are forwarded untouched.
            return PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
