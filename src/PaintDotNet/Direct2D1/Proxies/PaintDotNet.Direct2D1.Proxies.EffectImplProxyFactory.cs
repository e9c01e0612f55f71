/*
 * Builds an EffectImplProxy around an object reference that is expected to be an IEffectImpl.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class EffectImplProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement IEffectImpl.
            return new EffectImplProxy((IEffectImpl)objectRef, proxyOptions);
        }
    }
}
