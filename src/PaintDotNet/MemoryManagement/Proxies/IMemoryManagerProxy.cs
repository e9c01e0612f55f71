/*
 * Holds the proxy types for IMemoryManager. The factory wraps a cast object reference. The proxy
 * guards each member with VerifyNotDisposed and forwards to InnerRef. Allocators it returns come
 * straight from the target.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IMemoryManager

internal sealed class IMemoryManagerProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement IMemoryManager.
        return new IMemoryManagerProxy((IMemoryManager)objectRef, proxyOptions);
    }
}

internal sealed class IMemoryManagerProxy
    : ObjectRefProxy<IMemoryManager>, IMemoryManager
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMemoryManagerProxy(IMemoryManager objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is checked at construction, in addition to the per-member checks.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public IAllocator DefaultHeap
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Returns the target's allocator as is, without wrapping it in a proxy.
            return InnerRef.DefaultHeap;
        }
    }

    public IVirtualMemoryAllocator VirtualMemoryAllocator
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.VirtualMemoryAllocator;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAllocator CreateHeap()
    {
        VerifyNotDisposed();
        // Each call forwards to the target's CreateHeap, and the new allocator goes back to the
        // caller unwrapped.
        return InnerRef.CreateHeap();
    }
}
