/*
 * Maps a raw COM pointer to a DCompositionSkewTransform wrapper or proxy by passing it to that
 * type's static TryCreate and TryCreateProxy methods.
 */
using PaintDotNet.Interop;
using System;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionSkewTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Casts the void pointer to a TerraFX IUnknown pointer without inspecting it, and
            // returns TryCreate's result, null included.
            return PaintDotNet.DirectComposition.DCompositionSkewTransform.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }
        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The same cast is applied, and innerRef and proxyOptions pass through untouched.
            return PaintDotNet.DirectComposition.DCompositionSkewTransform.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
