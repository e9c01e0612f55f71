/*
 * Builds an AnimatedValueProxy<T> for an object reference that implements IAnimatedValue<T>; an
 * object of any other type makes the cast throw InvalidCastException.
 */
#nullable enable

namespace PaintDotNet.Animation.Proxies;

internal sealed class AnimatedValueProxyFactory<T>
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new AnimatedValueProxy<T>((IAnimatedValue<T>)objectRef, proxyOptions);
    }
}
