/*
 * Factory that wraps an IObjectRef in a BitmapDecoderInfoProxy; the cast to IBitmapDecoderInfo
 * throws InvalidCastException when the object doesn't implement that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapDecoderInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapDecoderInfoProxy((IBitmapDecoderInfo)objectRef, proxyOptions);
        }
    }
}
