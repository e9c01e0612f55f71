/*
 * Builds an IEffectInfo2Proxy from a generic object reference. The cast throws
 * InvalidCastException when the reference is not an IEffectInfo2.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectInfo2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IEffectInfo2Proxy((IEffectInfo2)objectRef, proxyOptions);
        }
    }
}
