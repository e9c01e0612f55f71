/*
 * Creates an IFontFallbackProxy for an IObjectRef. The cast throws InvalidCastException when the
 * object is not an IFontFallback.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFallbackProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontFallbackProxy((IFontFallback)objectRef, proxyOptions);
        }
    }
}
