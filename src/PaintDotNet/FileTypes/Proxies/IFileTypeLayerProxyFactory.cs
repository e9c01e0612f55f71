/*
 * Supplies the factory that turns an IObjectRef into an IFileTypeLayerProxy, casting it to
 * IFileTypeLayer and passing proxyOptions through unchanged.
 */
using PaintDotNet.ComponentModel;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeLayerProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IFileTypeLayerProxy((IFileTypeLayer)objectRef, proxyOptions);
}
