/*
 * Factory that wraps an IObjectRef in a BitmapCodecInfoProxy; the cast to IBitmapCodecInfo throws
 * InvalidCastException when the object doesn't implement that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapCodecInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapCodecInfoProxy((IBitmapCodecInfo)objectRef, proxyOptions);
        }
    }
}
