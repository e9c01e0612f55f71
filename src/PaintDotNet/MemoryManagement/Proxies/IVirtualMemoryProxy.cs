/*
 * Holds the proxy types for IVirtualMemory. The factory wraps a cast object reference. The proxy
 * checks VerifyNotDisposed before each getter, setter and method, then forwards to InnerRef.
 * Objects returned by the target, such as the IBufferLock from Lock, go back unwrapped.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IVirtualMemory

internal sealed class IVirtualMemoryProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement IVirtualMemory.
        return new IVirtualMemoryProxy((IVirtualMemory)objectRef, proxyOptions);
    }
}

internal sealed class IVirtualMemoryProxy
    : ObjectRefProxy<IVirtualMemory>, IVirtualMemory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IVirtualMemoryProxy(IVirtualMemory objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is checked at construction, before any member can forward to it.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public MemoryProtection Protection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Protection;
        }
        // The setter runs the same check as the getter before writing the new protection through
        // to the target.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Protection = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DisregardContents()
    {
        VerifyNotDisposed();
        // Forwards with no arguments; whatever the target does with its contents happens there.
        InnerRef.DisregardContents();
    }

    public BufferAccess Access
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Access;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBufferLock Lock(long startOffset, long length, BufferAccess requestedAccess)
    {
        VerifyNotDisposed();
        // Returns the target's lock object directly, not an IBufferLockProxy.
        return InnerRef.Lock(startOffset, length, requestedAccess);
    }

    public long Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyData(void* pDstBuffer, long startOffset, long length)
    {
        VerifyNotDisposed();
        // The pointer and range are passed through unvalidated.
        InnerRef.CopyData(pDstBuffer, startOffset, length);
    }
}
