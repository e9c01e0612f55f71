/*
 * This factory is generic over source and destination pixel types. Its CreateProxy casts an
 * IObjectRef to IGammaConversionBitmapTransform<TPixelSource, TPixelDst>, throwing
 * InvalidCastException on a mismatch, and wraps it in the matching generic proxy with the given
 * options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IGammaConversionBitmapTransformProxyFactory<TPixelSource, TPixelDst> :
        ObjectRefProxyFactory
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new IGammaConversionBitmapTransformProxy<TPixelSource, TPixelDst>(
                (IGammaConversionBitmapTransform<TPixelSource, TPixelDst>)objectRef,
                proxyOptions);
        }
    }
}
