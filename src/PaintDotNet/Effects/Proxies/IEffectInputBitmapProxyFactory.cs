/*
 * Builds the non-generic IEffectInputBitmapProxy from an object reference. The cast throws
 * InvalidCastException for anything that is not an IEffectInputBitmap.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectInputBitmapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IEffectInputBitmapProxy((IEffectInputBitmap)objectRef, proxyOptions);
        }
    }
}
