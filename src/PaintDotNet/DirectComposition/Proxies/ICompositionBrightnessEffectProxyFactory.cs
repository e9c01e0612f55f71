/*
 * Wraps an ICompositionBrightnessEffect in a proxy: the factory casts the incoming reference, and
 * the proxy constructor passes it to the base, then calls VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionBrightnessEffectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // A reference of any other interface makes this cast throw InvalidCastException.
        return new ICompositionBrightnessEffectProxy((ICompositionBrightnessEffect)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionBrightnessEffectProxy
    : ObjectRefProxy<ICompositionBrightnessEffect>,
    ICompositionBrightnessEffect
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionBrightnessEffectProxy(ICompositionBrightnessEffect objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }
}
