using System.Runtime.InteropServices;

namespace PaintDotNet.Runtime;

internal static partial class UnsafeUtil
{
    /// <summary>
    /// The address of a span's first element. The span must be over memory that does not move
    /// (a constant table, the stack, or pinned memory).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe T* DangerousAddressOf<T>(ReadOnlySpan<T> span)
        where T : unmanaged
    {
        return (T*)Unsafe.AsPointer(ref MemoryMarshal.GetReference(span));
    }

    /// <summary>
    /// The address of a by-ref value, as <see cref="Unsafe.AsPointer{T}(ref T)"/> gives it; the
    /// value must not move while the pointer is used (a local, or a parameter passed down from one).
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe void* AsPointer<T>(in T value)
    {
        return Unsafe.AsPointer(ref Unsafe.AsRef(in value));
    }

    /// <summary>The distance in bytes from <paramref name="origin"/> to <paramref name="target"/>.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe nint ByteOffset<T>(T* origin, T* target)
        where T : unmanaged
    {
        return (nint)((byte*)target - (byte*)origin);
    }

    /// <summary>The pointer moved back by <paramref name="byteOffset"/> bytes.</summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe T* SubtractOffset<T>(T* pointer, nint byteOffset)
        where T : unmanaged
    {
        return (T*)((byte*)pointer - byteOffset);
    }
}
