/*
 * Wraps an IAnimatedValue in a non-generic AnimatedValueProxy; an object of any other type makes
 * the cast throw InvalidCastException.
 */
#nullable enable

namespace PaintDotNet.Animation.Proxies;

internal sealed class AnimatedValueProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new AnimatedValueProxy((IAnimatedValue)objectRef, proxyOptions);
    }
}
