/*
 * Factory that wraps an IObjectRef in an IFontMapInternalProxy; the cast to IFontMapInternal
 * throws InvalidCastException for any other object.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontMapInternalProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontMapInternalProxy((IFontMapInternal)objectRef, proxyOptions);
        }
    }
}
