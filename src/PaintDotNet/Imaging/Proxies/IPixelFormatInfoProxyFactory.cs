/*
 * Supplies IPixelFormatInfoProxy wrappers, which forward pixel-format and component queries to the
 * wrapped reference after a disposal check.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IPixelFormatInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException unless objectRef implements IPixelFormatInfo.
            return new IPixelFormatInfoProxy((IPixelFormatInfo)objectRef, proxyOptions);
        }
    }
}
