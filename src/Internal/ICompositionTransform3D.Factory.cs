/*
 * Wraps a COM pointer given as a DirectComposition 3D transform by probing ten types in a fixed
 * order. The four concrete 2D transforms and the 2D base come first, then the four concrete 3D
 * transforms and the 3D base, and the first that accepts the pointer is used. TryCreateWrapper and
 * TryCreateProxy walk the same sequence.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace Internal
{
    internal sealed class PaintDotNet_DirectComposition_ICompositionTransform3D_Factory
        : ComObjectRefFactory
    {
        public override unsafe PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            Type interfaceType)
        {
            // The ?? chain stops at the first non-null result. For a pointer accepted only by
            // DCompositionRotateTransform3D, the five 2D calls and
            // DCompositionMatrixTransform3D.TryCreate return null, the rotate-3D call returns its
            // wrapper, and the scale-3D, translate-3D and 3D base calls are skipped. Since all
            // five 2D types come first, a pointer accepted by any of them gets a 2D wrapper even
            // if a 3D type would also accept it. Null is returned only after all ten calls fail.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTransform.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionMatrixTransform3D.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform3D.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform3D.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform3D.TryCreate((IUnknown*)pUnknown)
                ?? PaintDotNet.DirectComposition.DCompositionTransform3D.TryCreate((IUnknown*)pUnknown);
        }

        public override unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Repeats the wrapper chain for proxies, with the same ten types in the same order and
            // innerRef and proxyOptions passed to each call as received; later calls run only
            // after earlier ones return null.
            return PaintDotNet.DirectComposition.DCompositionMatrixTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionMatrixTransform3D.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionRotateTransform3D.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionScaleTransform3D.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTranslateTransform3D.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
                ?? PaintDotNet.DirectComposition.DCompositionTransform3D.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
        }

    }
}
