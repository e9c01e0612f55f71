/*
 * Turns an object reference into a chain-reader proxy. The reference is cast to
 * IBitmapFrameChainReader, which throws InvalidCastException if the object lacks that interface,
 * and is then wrapped.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapFrameChainReaderProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IBitmapFrameChainReaderProxy((IBitmapFrameChainReader)objectRef, proxyOptions);
    }
}
