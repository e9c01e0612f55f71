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
}
