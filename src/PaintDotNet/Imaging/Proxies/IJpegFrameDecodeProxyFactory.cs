/*
 * Builds the JPEG frame decode proxy for a generic object reference by casting it to
 * IJpegFrameDecode; a reference of any other type makes the cast throw InvalidCastException.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IJpegFrameDecodeProxyFactory
    : ObjectRefProxyFactory
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IJpegFrameDecodeProxy((IJpegFrameDecode)objectRef, proxyOptions);
    }
}
