/*
 * Factory that wraps an IObjectRef in a BitmapEncoderInfoProxy; the cast to IBitmapEncoderInfo
 * throws InvalidCastException when the object doesn't implement that interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class BitmapEncoderInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new BitmapEncoderInfoProxy((IBitmapEncoderInfo)objectRef, proxyOptions);
        }
    }
}
