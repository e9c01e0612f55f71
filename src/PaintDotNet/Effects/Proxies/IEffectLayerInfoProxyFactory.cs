/*
 * Builds an IEffectLayerInfoProxy from an object reference. The cast throws InvalidCastException
 * unless the object is an IEffectLayerInfo.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectLayerInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IEffectLayerInfoProxy((IEffectLayerInfo)objectRef, proxyOptions);
        }
    }
}
