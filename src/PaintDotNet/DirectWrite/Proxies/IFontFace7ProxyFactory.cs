/*
 * Builds an IFontFace7Proxy from an IObjectRef. The cast throws InvalidCastException for any
 * object that is not an IFontFace7.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFace7ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontFace7Proxy((IFontFace7)objectRef, proxyOptions);
        }
    }
}
