/*
 * Wraps an ICompositionAffineTransform2DEffect in a proxy: the factory casts the incoming
 * reference and builds the proxy, whose constructor hands it to the base and then calls
 * VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionAffineTransform2DEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement this interface.
        return new ICompositionAffineTransform2DEffectProxy((ICompositionAffineTransform2DEffect)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionAffineTransform2DEffectProxy
    : ObjectRefProxy<ICompositionAffineTransform2DEffect>,
    ICompositionAffineTransform2DEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionAffineTransform2DEffectProxy(ICompositionAffineTransform2DEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
