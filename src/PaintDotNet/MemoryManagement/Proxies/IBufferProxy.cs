/*
 * Wraps an IBuffer. Every member first calls VerifyNotDisposed, then forwards to InnerRef with the
 * same arguments and returns the result unchanged.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IBuffer

internal sealed class IBufferProxy
    : ObjectRefProxy<IBuffer>, IBuffer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBufferProxy(IBuffer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The target is checked once at construction, in addition to the per-call check in each
        // member.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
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
        // Returns the target's IBufferLock as is; it is not wrapped in an IBufferLockProxy.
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
        // The pointer and range pass through untouched, and the proxy does no bounds checking of
        // its own.
        InnerRef.CopyData(pDstBuffer, startOffset, length);
    }
}
