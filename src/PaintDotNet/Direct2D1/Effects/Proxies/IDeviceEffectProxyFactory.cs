/*
 * Creates an IDeviceEffectProxy<TProperties> by casting the object reference to
 * IDeviceEffect<TProperties>, with the same TProperties constraint as the proxy.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IDeviceEffectProxyFactory<TProperties>
    : ObjectRefProxyFactory
    where TProperties : DeviceEffectProperties, new()
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // A reference of a different type, or with a different TProperties, fails the cast with
        // InvalidCastException.
        return new IDeviceEffectProxy<TProperties>((IDeviceEffect<TProperties>)objectRef, proxyOptions);
    }
}
