/*
 * Creates an IFontFaceProxy for an IObjectRef. The cast throws InvalidCastException if the object
 * is not an IFontFace.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontFaceProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFontFaceProxy((IFontFace)objectRef, proxyOptions);
        }
    }
}
