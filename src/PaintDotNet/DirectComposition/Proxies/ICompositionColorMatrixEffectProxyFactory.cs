/*
 * Wraps an ICompositionColorMatrixEffect in a proxy: the factory casts the incoming reference, and
 * the constructor passes it to the base, then calls VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionColorMatrixEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement this interface.
        return new ICompositionColorMatrixEffectProxy((ICompositionColorMatrixEffect)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionColorMatrixEffectProxy
    : ObjectRefProxy<ICompositionColorMatrixEffect>,
    ICompositionColorMatrixEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionColorMatrixEffectProxy(ICompositionColorMatrixEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
