/*
 * Factory that casts an IObjectRef to IBitmap and wraps it in a BitmapProxy with the given
 * options; a non-IBitmap object makes the cast throw.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapProxy((IBitmap)objectRef, proxyOptions);
        }
    }
}
