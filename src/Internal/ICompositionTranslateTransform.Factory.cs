/*
 * Maps a raw COM pointer to a DCompositionTranslateTransform wrapper or proxy by passing it to
 * that type's static TryCreate and TryCreateProxy methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTranslateTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Casts the void pointer to a TerraFX IUnknown pointer without inspecting it, leaving
            // acceptance to TryCreate, whose null is returned unchanged.
            return PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Uses the same cast, with innerRef and proxyOptions forwarded untouched.
            return PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
