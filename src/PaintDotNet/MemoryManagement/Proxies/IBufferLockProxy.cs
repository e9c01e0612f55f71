/*
 * Holds the proxy types for IBufferLock. The factory builds an IBufferLockProxy around an object
 * reference. Each proxy member calls VerifyNotDisposed before forwarding to the wrapped InnerRef,
 * and returns its result unchanged.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement.Proxies;

// <copygenerated from="Code-Templates/ComObjectProxy.cs" />
// Target: IBufferLock

internal sealed class IBufferLockProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement IBufferLock.
        return new IBufferLockProxy((IBufferLock)objectRef, proxyOptions);
    }
}

internal sealed class IBufferLockProxy
    : ObjectRefProxy<IBufferLock>, IBufferLock
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBufferLockProxy(IBufferLock objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is passed through VerifyNotDisposed at construction, before any
        // member can forward to it.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    public unsafe void* Address
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The raw address comes straight from the target. The proxy adds nothing but the check
            // above.
            return InnerRef.Address;
        }
    }

    public MemoryProtection Protection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Protection;
        }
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
}
