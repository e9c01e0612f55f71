/*
 * Creates an IImageEncoderProxy for an IObjectRef after a direct cast to IImageEncoder, which
 * throws InvalidCastException if a non-null object does not implement it.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IImageEncoderProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IImageEncoderProxy((IImageEncoder)objectRef, proxyOptions);
        }
    }
}
