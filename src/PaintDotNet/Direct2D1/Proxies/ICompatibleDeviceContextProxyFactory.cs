/*
 * Builds proxies for compatible device contexts by casting the generic objectRef to
 * ICompatibleDeviceContext and wrapping it, with the given options, in a new
 * ICompatibleDeviceContextProxy.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;
internal sealed class ICompatibleDeviceContextProxyFactory
    : PaintDotNet.ComponentModel.ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(
        PaintDotNet.ComponentModel.IObjectRef objectRef,
        PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // If an object does not implement ICompatibleDeviceContext, this cast throws
        // InvalidCastException before any proxy is built.
        return new ICompatibleDeviceContextProxy((ICompatibleDeviceContext)objectRef, proxyOptions);
    }
}
