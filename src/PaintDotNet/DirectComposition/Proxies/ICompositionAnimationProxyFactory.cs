/*
 * Wraps an ICompositionAnimation in a proxy: the factory casts the incoming reference, and the
 * proxy constructor passes it to the base before calling VerifyNotDisposed on it.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

internal sealed class ICompositionAnimationProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICompositionAnimationProxy((ICompositionAnimation)objectRef, proxyOptions);
    }
}

internal sealed class ICompositionAnimationProxy
    : ObjectRefProxy<ICompositionAnimation>,
    ICompositionAnimation
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionAnimationProxy(ICompositionAnimation objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor has taken the reference.
        objectRef.VerifyNotDisposed();
    }
}
