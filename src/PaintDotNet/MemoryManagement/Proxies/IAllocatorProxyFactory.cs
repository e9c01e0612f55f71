/*
 * Casts the incoming reference to IAllocator and wraps it in an IAllocatorProxy with the given
 * options. A reference of any other type fails the cast.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement.Proxies;

internal sealed class IAllocatorProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IAllocatorProxy((IAllocator)objectRef, proxyOptions);
    }
}
