/*
 * Builds an IAnimationServiceProxy by casting the given object reference to IAnimationService. A
 * reference of another type makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Animation.Proxies;

internal sealed class IAnimationServiceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        var proxy = new IAnimationServiceProxy((IAnimationService)objectRef, proxyOptions);
        return proxy;
    }
}
