/*
 * Builds an IPdnFileTypeLoaderProxy for an object reference, casting it to IPdnFileTypeLoader
 * first; a reference of any other type makes the cast throw.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IPdnFileTypeLoaderProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IPdnFileTypeLoaderProxy((IPdnFileTypeLoader)objectRef, proxyOptions);
    }
}
