/*
 * Builds an IGdiInteropDeviceContextProxy for an object reference; if the reference is not an
 * IGdiInteropDeviceContext, the cast throws InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGdiInteropDeviceContextProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IGdiInteropDeviceContextProxy((IGdiInteropDeviceContext)objectRef, proxyOptions);
}
