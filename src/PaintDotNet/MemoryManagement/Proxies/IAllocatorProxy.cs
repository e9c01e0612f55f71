/*
 * Forwards Allocate to the wrapped allocator after checking that the proxy is not disposed. The
 * constructor also rejects a target that is already disposed.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.MemoryManagement.Proxies;

internal sealed class IAllocatorProxy
    : ObjectRefProxy<IAllocator>,
      IAllocator
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAllocatorProxy(IAllocator objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBuffer Allocate(long size, AllocationOptions options = default)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.Allocate(size, options);
    }
}
