/*
 * Builds an ICommandListProxy from an IObjectRef; the cast throws InvalidCastException if the
 * object is not an ICommandList.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ICommandListProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ICommandListProxy((ICommandList)objectRef, proxyOptions);
    }
}
