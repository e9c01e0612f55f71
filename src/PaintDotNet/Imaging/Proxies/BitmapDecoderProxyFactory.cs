/*
 * Factory that wraps an IObjectRef in a BitmapDecoderProxy; the cast to IBitmapDecoder throws
 * InvalidCastException when the object doesn't implement that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapDecoderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapDecoderProxy((IBitmapDecoder)objectRef, proxyOptions);
        }
    }
}
