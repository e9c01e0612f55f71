/*
 * Builds an AnimationServiceProxy around the supplied object reference, which must be an
 * IAnimationService; any other type makes the cast throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Animation.Proxies
{
    internal sealed class AnimationServiceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new AnimationServiceProxy((IAnimationService)objectRef, proxyOptions);
        }
    }
}
