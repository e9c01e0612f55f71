/*
 * Wraps a generic object reference as an ITessellationSinkProxy; the cast to ITessellationSink
 * throws InvalidCastException for any other object.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ITessellationSinkProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITessellationSinkProxy((ITessellationSink)objectRef, proxyOptions);
    }
}
