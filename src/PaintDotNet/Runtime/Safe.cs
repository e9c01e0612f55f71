using System.Runtime.CompilerServices;

namespace PaintDotNet.Runtime;

/// <summary>
/// Reinterpreting casts between unmanaged structs of the same layout (a managed struct and its
/// native twin, or a union's storage and one of its payloads). Unlike Unsafe.As, the cast checks
/// that the target fits inside the source, so it never reads past the source's bytes.
/// </summary>
internal static class Safe
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ref readonly TTo As<TFrom, TTo>(in TFrom source)
        where TFrom : unmanaged
        where TTo : unmanaged
    {
        if (Unsafe.SizeOf<TTo>() > Unsafe.SizeOf<TFrom>())
        {
            ThrowTooLarge<TFrom, TTo>();
        }

        return ref Unsafe.As<TFrom, TTo>(ref Unsafe.AsRef(in source));
    }

    private static void ThrowTooLarge<TFrom, TTo>()
    {
        throw new InvalidCastException(
            $"{typeof(TTo).FullName} ({Unsafe.SizeOf<TTo>()} bytes) does not fit in {typeof(TFrom).FullName} ({Unsafe.SizeOf<TFrom>()} bytes)");
    }
}
