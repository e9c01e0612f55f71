/*
 * Builds proxies for translate-transform references: each CreateProxy call wraps the given
 * reference, with the caller's options, in a new ICompositionTranslateTransformProxy.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionTranslateTransformProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement
        // ICompositionTranslateTransform.
        return new ICompositionTranslateTransformProxy((ICompositionTranslateTransform) objectRef, proxyOptions);
    }
}
