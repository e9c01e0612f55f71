/*
 * Builds an IFontProxy for an IObjectRef by casting it to IFont, which throws InvalidCastException
 * when the object does not implement IFont.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class IFontProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) =>
            new IFontProxy((IFont)objectRef, proxyOptions);
    }
}
