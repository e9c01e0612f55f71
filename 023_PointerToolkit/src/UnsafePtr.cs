using System;
using System.Runtime.CompilerServices;

namespace PointerToolkit;

/// <summary>
/// Pointer arithmetic in bytes rather than elements, for walking rows whose stride is a byte count
/// that need not be a multiple of the element size.
/// </summary>
public static unsafe class UnsafePtr
{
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
