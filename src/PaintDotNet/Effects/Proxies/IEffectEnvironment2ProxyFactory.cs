/*
 * Builds an IEffectEnvironment2Proxy from a generic object reference. The cast throws
 * InvalidCastException if the reference is not an IEffectEnvironment2.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectEnvironment2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IEffectEnvironment2Proxy((IEffectEnvironment2)objectRef, proxyOptions);
        }
    }
}
