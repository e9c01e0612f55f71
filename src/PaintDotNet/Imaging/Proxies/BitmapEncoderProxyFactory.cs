/*
 * Factory that wraps an IObjectRef in a BitmapEncoderProxy; the cast to IBitmapEncoder throws
 * InvalidCastException when the object doesn't implement that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapEncoderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapEncoderProxy((IBitmapEncoder)objectRef, proxyOptions);
        }
    }
}
