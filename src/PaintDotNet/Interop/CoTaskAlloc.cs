/*
 * Pairs COM task-allocator memory with a disposable owner: the static New methods allocate a block
 * and wrap it, Attach and Detach move ownership in and out, and Dispose or a later Attach release
 * it with CoTaskMemFree. The implicit conversions let a wrapper be passed where a raw pointer is
 * expected.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop;

using Windows = TerraFX.Interop.Windows.Windows;

/// <summary>
/// Owns one block from the COM task allocator and frees it with CoTaskMemFree on Dispose. Being a
/// struct, a copy shares the same pointer, so only one copy may be disposed.
/// </summary>
internal unsafe struct CoTaskAlloc
    : IDisposable
{
    /// <summary>
    /// Null means nothing is owned; every freeing path clears it back to null.
    /// </summary>
    private void* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CoTaskAlloc New(nuint cb) => new(Windows.CoTaskMemAlloc(cb));

    /// <summary>
    /// The checked cast makes a negative size throw OverflowException instead of becoming a huge
    /// unsigned request; for example -1 would otherwise become nuint.MaxValue.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CoTaskAlloc New(nint cb) => New(checked((nuint)(cb)));

    /// <summary>
    /// The byte size is count times sizeof(T), so 4 ints request 16 bytes. CoTaskMemAlloc returns
    /// null on failure, so callers should test IsNotNull.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CoTaskAlloc<T> New<T>(nuint count) where T : unmanaged => new((T*)Windows.CoTaskMemAlloc(count * (nuint)sizeof(T)));
    
    /// <summary>
    /// A negative count throws here for the same reason as the untyped overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CoTaskAlloc<T> New<T>(nint count) where T : unmanaged => New<T>(checked((nuint)(count)));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public CoTaskAlloc()
    {
        this.p = null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public CoTaskAlloc(void* p)
    {
        this.p = p;
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispose()
    {
        // Dispose is idempotent because the pointer is cleared after freeing, and on a null
        // pointer it does nothing.
        if (p != null)
        {
            Windows.CoTaskMemFree(this.p);
            this.p = null;
        }
    }
    
    public bool IsNotNull
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (this.p != null);
    }

    /// <summary>
    /// Any block already held is freed first, so replacing the pointer does not leak the earlier
    /// allocation.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Attach(void* p)
    {
        if (this.p != null)
        {
            Windows.CoTaskMemFree(this.p);
            this.p = null;
        }

        this.p = p;
    }

    /// <summary>
    /// Ownership passes to the caller, who must free the block; after this, Dispose frees nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void* Detach()
    {
        var p = this.p;
        this.p = null;
        return p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void* Get()
    {
        return this.p;
    }

    /// <summary>
    /// These conversions only read the pointer and do not transfer ownership, so the wrapper still
    /// frees the block on Dispose.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CoTaskAlloc alloc)
    {
        return alloc.p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nint (CoTaskAlloc alloc)
    {
        return (nint)alloc.p;
    }
}

/// <summary>
/// Typed form of the same ownership rules; the element type must be unmanaged so the pointer
/// arithmetic and sizeof are valid.
/// </summary>
internal unsafe struct CoTaskAlloc<T>
    : IDisposable
    where T : unmanaged
{
    private T* p;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public CoTaskAlloc()
    {
        this.p = null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public CoTaskAlloc(T* p)
    {
        this.p = p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Dispose()
    {
        if (p != null)
        {
            Windows.CoTaskMemFree(this.p);
            this.p = null;
        }
    }

    public bool IsNotNull
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => (this.p != null);
    }

    /// <summary>
    /// Follows the same free-then-replace order as the untyped Attach.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Attach(T* p)
    {
        if (this.p != null)
        {
            Windows.CoTaskMemFree(this.p);
            this.p = null;
        }

        this.p = p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T* Detach()
    {
        var p = this.p;
        this.p = null;
        return p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public T* Get()
    {
        return this.p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator void*(CoTaskAlloc<T> alloc)
    {
        return alloc.p;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator nint (CoTaskAlloc<T> alloc)
    {
        return (nint)alloc.p;
    }

    /// <summary>
    /// This conversion lets the wrapper be passed straight to native functions that take a typed
    /// pointer, while ownership stays with the wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static implicit operator T*(CoTaskAlloc<T> alloc)
    {
        return alloc.p;
    }
}
