/*
 * Builds a DeviceBitmapProxy from an IObjectRef and the given proxy options by casting it to
 * IDeviceBitmap, so any other object type raises InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    // WARNING: AUTO-GENERATED CODE - DO NOT HAND-EDIT

    internal sealed class DeviceBitmapProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new DeviceBitmapProxy((IDeviceBitmap)objectRef, proxyOptions);
    }
}
