/*
 * Builds an IFontFallbackBuilderProxy from an IObjectRef. The cast throws InvalidCastException if
 * the object is not an IFontFallbackBuilder.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFallbackBuilderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontFallbackBuilderProxy((IFontFallbackBuilder)objectRef, proxyOptions);
        }
    }
}
