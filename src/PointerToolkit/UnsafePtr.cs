using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// Views a pointer-typed location as a location of another pointer-sized type (nint, or one of the
/// pointer wrappers), as <see cref="Unsafe.As{TFrom, TTo}(ref TFrom)"/> does for types that can be
/// type arguments. Pointer types cannot be, so the location is reached through its address: it must
/// not move while the returned reference is used (a local, a parameter, or pinned or native memory).
/// </summary>
public static unsafe class UnsafePtr
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<TTo>(ref void* location)
    {
        fixed (void** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<TTo>(ref void** location)
    {
        fixed (void*** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<TTo>(ref void*** location)
    {
        fixed (void**** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<T, TTo>(ref T* location)
        where T : unmanaged
    {
        fixed (T** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<T, TTo>(ref T** location)
        where T : unmanaged
    {
        fixed (T*** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref TTo As<T, TTo>(ref T*** location)
        where T : unmanaged
    {
        fixed (T**** pLocation = &location)
        {
            return ref Unsafe.AsRef<TTo>(pLocation);
        }
    }

    // Pointer arithmetic in bytes rather than elements, for walking rows whose stride is a byte
    // count that need not be a multiple of the element size.

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* AddByteOffset<T>(T* ptr, nint byteOffset)
        where T : unmanaged
        => (T*)((byte*)ptr + byteOffset);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* AddByteOffset<T>(T* ptr, nuint byteOffset)
        where T : unmanaged
        => (T*)((byte*)ptr + byteOffset);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* AddByteOffset(void* ptr, nint byteOffset) => (byte*)ptr + byteOffset;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* AddByteOffset(void* ptr, nuint byteOffset) => (byte*)ptr + byteOffset;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* SubtractByteOffset<T>(T* ptr, nint byteOffset)
        where T : unmanaged
        => (T*)((byte*)ptr - byteOffset);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* SubtractByteOffset<T>(T* ptr, nuint byteOffset)
        where T : unmanaged
        => (T*)((byte*)ptr - byteOffset);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* SubtractByteOffset(void* ptr, nint byteOffset) => (byte*)ptr - byteOffset;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void* SubtractByteOffset(void* ptr, nuint byteOffset) => (byte*)ptr - byteOffset;
}
