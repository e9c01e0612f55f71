/*
 * Turns an IObjectRef into an EffectProxy by casting it to IEffect and passing the given options
 * to the proxy. A reference of any other type makes CreateProxy throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class EffectProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new EffectProxy((IEffect)objectRef, proxyOptions);
        }
    }
}
