using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Reinterprets a value of one blittable struct as another (a native struct as the program's own
/// struct of the same layout, or the first bytes of a union's storage as one of its payloads), as
/// <see cref="Unsafe.As{TFrom, TTo}(ref TFrom)"/> does, but checks that neither type holds
/// references and that the target is no larger than the source, so the read never runs past the
/// value.
/// </summary>
internal static class Safe
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TTo As<TFrom, TTo>(ref readonly TFrom source)
    {
        if (RuntimeHelpers.IsReferenceOrContainsReferences<TFrom>() || RuntimeHelpers.IsReferenceOrContainsReferences<TTo>())
        {
            ThrowContainsReferences();
        }

        if (Unsafe.SizeOf<TTo>() > Unsafe.SizeOf<TFrom>())
        {
            ThrowTooLarge(Unsafe.SizeOf<TFrom>(), Unsafe.SizeOf<TTo>());
        }

        return Unsafe.ReadUnaligned<TTo>(in Unsafe.As<TFrom, byte>(ref Unsafe.AsRef(in source)));
    }

    private static void ThrowContainsReferences()
    {
        throw new InvalidOperationException("Only structs without references can be reinterpreted");
    }

    private static void ThrowTooLarge(int sourceSize, int targetSize)
    {
        throw new InvalidOperationException($"The target ({targetSize} bytes) is larger than the source ({sourceSize} bytes)");
    }
}
