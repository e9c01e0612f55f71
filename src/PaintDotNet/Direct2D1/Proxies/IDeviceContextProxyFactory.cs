/*
 * Builds an IDeviceContextProxy for a device context by casting the IObjectRef to IDeviceContext
 * and passing along the proxy options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceContextProxy((IDeviceContext)objectRef, proxyOptions);
    }
}
