/*
 * Wraps a COM pointer given as a generic DirectComposition transform by probing four concrete
 * transform types in a fixed order, then the base DCompositionTransform, and taking the first that
 * accepts it. The wrapper and proxy paths use the same order.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTransform_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // Each TryCreate runs only if every earlier one returned null. For a pointer accepted
            // only by DCompositionScaleTransform, the matrix and rotate calls return null, the
            // scale call returns its wrapper, and the translate and base calls are never made. The
            // result is null only when all five return null.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTransform.TryCreate((IUnknown*)pUnknown);
        }

        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Mirrors the wrapper chain, listing the same five types in the same order with the
            // base DCompositionTransform last; innerRef and proxyOptions reach each call
            // unchanged.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }
    }
}
