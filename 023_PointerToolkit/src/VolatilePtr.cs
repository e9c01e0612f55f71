using System.Runtime.CompilerServices;
using System.Threading;

namespace PointerToolkit;

/// <summary>
/// Volatile reads and writes of pointer-typed locations, done by viewing the location as an nint
/// so the native-sized Volatile overloads apply (as InterlockedPtr does for the atomic exchanges).
/// </summary>
public static unsafe class VolatilePtr
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T* Read<T>(ref T* location) where T : unmanaged
        => (T*)Volatile.Read(ref UnsafePtr.As<T, nint>(ref location));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Write<T>(ref T* location, T* value) where T : unmanaged
        => Volatile.Write(ref UnsafePtr.As<T, nint>(ref location), (nint)value);
}
