/*
 * Creates IPaletteProxy instances for palette object references handed to this factory override.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IPaletteProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A reference that is not an IPalette fails the cast before the proxy constructor
            // calls VerifyNotDisposed on it.
            return new IPaletteProxy((IPalette)objectRef, proxyOptions);
        }
    }
}
