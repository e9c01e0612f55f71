/*
 * Builds an IAnimationTimerThreadProxy by casting the given object reference to
 * IAnimationTimerThread. A reference of another type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationTimerThreadProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        var proxy = new IAnimationTimerThreadProxy((IAnimationTimerThread)objectRef, proxyOptions);
        return proxy;
    }
}
