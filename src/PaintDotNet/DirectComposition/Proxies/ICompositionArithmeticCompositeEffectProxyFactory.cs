/*
 * Wraps an ICompositionArithmeticCompositeEffect in a proxy: the factory casts the incoming
 * reference and builds the proxy, whose constructor hands it to the base and then calls
 * VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionArithmeticCompositeEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement this interface.
        return new ICompositionArithmeticCompositeEffectProxy((ICompositionArithmeticCompositeEffect)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionArithmeticCompositeEffectProxy
    : ObjectRefProxy<ICompositionArithmeticCompositeEffect>,
    ICompositionArithmeticCompositeEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionArithmeticCompositeEffectProxy(ICompositionArithmeticCompositeEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
