/*
 * Factory that wraps an IObjectRef in an IFontMapProxy; the cast to IFontMap throws
 * InvalidCastException for any other object.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontMapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontMapProxy((IFontMap)objectRef, proxyOptions);
        }
    }
}
