/*
 * Holds the proxy types for IVirtualMemoryAllocator. The factory wraps a cast object reference.
 * The proxy checks VerifyNotDisposed on every member, then forwards to InnerRef. This includes the
 * IAllocator.Allocate method, which it implements explicitly and sends through an IAllocator cast
 * of the target.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IVirtualMemoryAllocator

internal sealed class IVirtualMemoryAllocatorProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement
        // IVirtualMemoryAllocator.
        return new IVirtualMemoryAllocatorProxy((IVirtualMemoryAllocator)objectRef, proxyOptions);
    }
}

internal sealed class IVirtualMemoryAllocatorProxy
    : ObjectRefProxy<IVirtualMemoryAllocator>, IVirtualMemoryAllocator
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IVirtualMemoryAllocatorProxy(IVirtualMemoryAllocator objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is checked at construction, before any member can forward to it.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public int AllocationGranularity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.AllocationGranularity;
        }
    }

    public int PageSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PageSize;
        }
    }

    /// <summary>
    /// Omitted options arrive as default(AllocationOptions) and are passed on as that value.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IVirtualMemory Allocate(long size, AllocationOptions options = default)
    {
        VerifyNotDisposed();
        return InnerRef.Allocate(size, options);
    }

    /// <summary>
    /// The protection value is passed through unchanged, with no check in the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IVirtualMemory Allocate(long size, MemoryProtection protection, AllocationOptions options = default)
    {
        VerifyNotDisposed();
        return InnerRef.Allocate(size, protection, options);
    }

    /// <summary>
    /// Forwards through an IAllocator cast so the call reaches the target's own IAllocator
    /// implementation rather than the IVirtualMemory overloads above. The result is returned as
    /// IBuffer.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IBuffer IAllocator.Allocate(long size, AllocationOptions options)
    {
        VerifyNotDisposed();
        return ((IAllocator)InnerRef).Allocate(size, options);
    }
}
