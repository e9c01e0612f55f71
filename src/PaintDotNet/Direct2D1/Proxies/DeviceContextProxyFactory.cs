/*
 * Creates a DeviceContextProxy from an IObjectRef and the given proxy options by casting it to
 * IDeviceContext, which throws InvalidCastException for any other object type.
 */
using PaintDotNet.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    // WARNING: AUTO-GENERATED CODE - DO NOT HAND-EDIT

    internal sealed class DeviceContextProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new DeviceContextProxy((IDeviceContext)objectRef, proxyOptions);
    }
}
