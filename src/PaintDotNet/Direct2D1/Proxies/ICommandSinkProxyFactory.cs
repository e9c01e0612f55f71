/*
 * Builds an ICommandSinkProxy from an IObjectRef; the cast throws InvalidCastException if the
 * object is not an ICommandSink.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ICommandSinkProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICommandSinkProxy((ICommandSink)objectRef, proxyOptions);
    }
}
