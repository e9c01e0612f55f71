using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

/// <summary>
/// An owned block of native memory and its size in bytes; Dispose frees it, and default is no
/// block. It is a value: copies share the block, and only one of them may free it.
/// </summary>
internal unsafe struct NativeAlloc
    : IDisposable
{
    private void* pointer;
    private nuint size;

    public static NativeAlloc Null => default;

    public readonly bool IsAllocated => this.pointer != null;

    /// <summary>
    /// The size of the block in bytes.
    /// </summary>
    public readonly nuint Size => this.size;

    private NativeAlloc(void* pointer, nuint size)
    {
        this.pointer = pointer;
        this.size = size;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly void* Get() => this.pointer;

    /// <summary>
    /// Gives up ownership: the caller frees the returned block.
    /// </summary>
    public void* Detach()
    {
        void* result = this.pointer;
        this.pointer = null;
        this.size = 0;
        return result;
    }

    public void Dispose()
    {
        void* p = Detach();
        if (p != null)
        {
            NativeMemory.Free(p);
        }
    }

    /// <summary>
    /// Allocates a block of <paramref name="size"/> bytes; throws OutOfMemoryException when the
    /// memory is not available.
    /// </summary>
    public static NativeAlloc New(nuint size, bool zeroFill)
    {
        return new NativeAlloc(Alloc(size, zeroFill), size);
    }

    public static void* Alloc(nuint size, bool fillWithZero)
    {
        // A zero-size request still yields a unique, freeable block.
        nuint allocSize = size == 0 ? 1 : size;
        return fillWithZero
            ? NativeMemory.AllocZeroed(allocSize)
            : NativeMemory.Alloc(allocSize);
    }

    /// <summary>
    /// Frees a block that was allocated here; the size is that of the allocation.
    /// </summary>
    public static void Free(void* pointer, nuint size)
    {
        NativeMemory.Free(pointer);
    }

    /// <summary>
    /// One element of <typeparamref name="T"/>.
    /// </summary>
    public static NativeAlloc<T> New<T>(bool clear)
        where T : unmanaged
    {
        return NativeAlloc<T>.Take(New((nuint)sizeof(T), clear));
    }

    public static NativeAlloc<T> New<T>(int length, bool clear)
        where T : unmanaged
    {
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        return NewArray<T>((nuint)length, clear);
    }

    public static NativeAlloc<T> New<T>(uint length, bool zeroFill)
        where T : unmanaged
    {
        return NewArray<T>(length, zeroFill);
    }

    /// <summary>
    /// The same allocation for the callers that name the flag zeroInit.
    /// </summary>
    public static NativeAlloc<T> New<T>(long length, bool zeroInit)
        where T : unmanaged
    {
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        return NewArray<T>((nuint)length, zeroInit);
    }

    public static NativeAlloc<T> New<T>(nint length, bool initMemory)
        where T : unmanaged
    {
        ArgumentOutOfRangeException.ThrowIfNegative(length);
        return NewArray<T>((nuint)length, initMemory);
    }

    private static NativeAlloc<T> NewArray<T>(nuint length, bool clear)
        where T : unmanaged
    {
        return NativeAlloc<T>.Take(New(checked(length * (nuint)sizeof(T)), clear));
    }

    /// <summary>
    /// As <see cref="New{T}(bool)"/>, except that failure to allocate gives a block that is not
    /// allocated instead of an exception.
    /// </summary>
    public static NativeAlloc<T> TryNew<T>(bool clear)
        where T : unmanaged
    {
        void* p;
        try
        {
            p = Alloc((nuint)sizeof(T), clear);
        }
        catch (OutOfMemoryException)
        {
            p = null;
        }

        return p == null
            ? NativeAlloc<T>.Null
            : NativeAlloc<T>.Take(new NativeAlloc(p, (nuint)sizeof(T)));
    }

    /// <summary>
    /// Resizes the block to <paramref name="newLength"/> elements, keeping the elements that fit;
    /// with <paramref name="clearNew"/> the added elements are zero. Throws OutOfMemoryException
    /// (and leaves the block as it was) when the memory is not available.
    /// </summary>
    public static void Realloc<T>(ref NativeAlloc<T> alloc, nuint newLength, bool clearNew)
        where T : unmanaged
    {
        if (!TryRealloc(ref alloc, newLength, clearNew))
        {
            throw new OutOfMemoryException();
        }
    }

    public static bool TryRealloc<T>(ref NativeAlloc<T> alloc, nuint newLength, bool clearNew)
        where T : unmanaged
    {
        nuint oldSize = alloc.BufferSize;
        nuint newSize = checked(newLength * (nuint)sizeof(T));
        void* pOld = alloc.Get();
        void* pNew;
        try
        {
            pNew = NativeMemory.Realloc(pOld, newSize == 0 ? 1 : newSize);
        }
        catch (OutOfMemoryException)
        {
            return false;
        }

        if (clearNew && newSize > oldSize)
        {
            NativeMemory.Clear((byte*)pNew + oldSize, newSize - oldSize);
        }

        alloc.DetachNativeAlloc();
        alloc = NativeAlloc<T>.Take(new NativeAlloc(pNew, newSize));
        return true;
    }
}

/// <summary>
/// An owned block of native memory holding elements of <typeparamref name="T"/>.
/// </summary>
internal unsafe partial struct NativeAlloc<T>
    : IDisposable
    where T : unmanaged
{
    private NativeAlloc alloc;

    public static NativeAlloc<T> Null => default;

    /// <summary>
    /// A field value that holds no block yet.
    /// </summary>
    public static NativeAlloc<T> Uninitialized => default;

    private NativeAlloc(NativeAlloc alloc)
    {
        this.alloc = alloc;
    }

    /// <summary>
    /// Takes ownership of the untyped block.
    /// </summary>
    public static NativeAlloc<T> Take(NativeAlloc alloc)
    {
        return new NativeAlloc<T>(alloc);
    }

    /// <summary>
    /// A block of at least <paramref name="minByteSize"/> bytes, rounded up to whole elements.
    /// </summary>
    public static NativeAlloc<T> AllocFromMinByteSize(nuint minByteSize, bool clear)
    {
        nuint length = (minByteSize + (nuint)sizeof(T) - 1) / (nuint)sizeof(T);
        return Take(NativeAlloc.New(checked(length * (nuint)sizeof(T)), clear));
    }

    public readonly bool IsAllocated => this.alloc.IsAllocated;

    /// <summary>
    /// The size of the block in bytes.
    /// </summary>
    public readonly nuint BufferSize => this.alloc.Size;

    /// <summary>
    /// The number of elements.
    /// </summary>
    public readonly nuint Length => this.alloc.Size / (nuint)sizeof(T);

    public readonly Span<T> Span => new Span<T>(this.alloc.Get(), checked((int)this.Length));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public readonly T* Get() => (T*)this.alloc.Get();

    public readonly T* GetAddressOfElement(nuint index)
    {
        if (index >= this.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        return Get() + index;
    }

    public readonly T* GetAddressOfElement(nint index)
    {
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        return GetAddressOfElement((nuint)index);
    }

    /// <summary>
    /// The element at <paramref name="index"/>, checked against <see cref="Length"/>.
    /// </summary>
    public readonly ref T this[nuint index] => ref *GetAddressOfElement(index);

    public readonly ref T this[nint index] => ref *GetAddressOfElement(index);

    public static implicit operator T*(NativeAlloc<T> alloc) => alloc.Get();

    /// <summary>
    /// Gives up ownership: the caller frees the returned block.
    /// </summary>
    public T* Detach() => (T*)this.alloc.Detach();

    /// <summary>
    /// Gives up ownership as an untyped block (for returning it to a pool).
    /// </summary>
    public NativeAlloc DetachNativeAlloc()
    {
        NativeAlloc result = this.alloc;
        this.alloc = default;
        return result;
    }

    public void Dispose()
    {
        this.alloc.Dispose();
    }
}
