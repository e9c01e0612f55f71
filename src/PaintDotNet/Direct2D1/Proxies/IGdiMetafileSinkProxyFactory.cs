/*
 * Builds an IGdiMetafileSinkProxy for an object reference; if the reference is not an
 * IGdiMetafileSink, the cast throws InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGdiMetafileSinkProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IGdiMetafileSinkProxy((IGdiMetafileSink)objectRef, proxyOptions);
}
