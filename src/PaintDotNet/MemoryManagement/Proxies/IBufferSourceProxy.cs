/*
 * Holds the proxy types for IBufferSource. The factory casts an object reference to IBufferSource
 * and wraps it. Each proxy member calls VerifyNotDisposed, then forwards to InnerRef.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IBufferSource

internal sealed class IBufferSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement IBufferSource.
        return new IBufferSourceProxy((IBufferSource)objectRef, proxyOptions);
    }
}

internal sealed class IBufferSourceProxy
    : ObjectRefProxy<IBufferSource>, IBufferSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBufferSourceProxy(IBufferSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is checked at construction, before any member can forward to it.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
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
        // The destination pointer and range reach the target unchanged, and the proxy validates
        // neither.
        InnerRef.CopyData(pDstBuffer, startOffset, length);
    }
}
