/*
 * Builds an IEffectRendererProxy from a generic object reference. The cast throws
 * InvalidCastException when the reference is not an IEffectRenderer.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectRendererProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IEffectRendererProxy((IEffectRenderer)objectRef, proxyOptions);
        }
    }
}
