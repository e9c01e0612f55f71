/*
 * Casts the incoming reference to IBuffer and wraps it in an IBufferProxy with the given options,
 * failing the cast for any other type.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement.Proxies;

internal sealed class IBufferProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IBufferProxy((IBuffer)objectRef, proxyOptions);
    }
}
