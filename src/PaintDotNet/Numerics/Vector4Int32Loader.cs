/*
 * Does for Vector128<int> what the float loader does for floats: IsIdentity reports true,
 * ConvertToVector128 hands back the value unchanged, and each Load casts the pointer to int* to
 * read 4, 8 or 16 consecutive ints.
 */
using System.Runtime.CompilerServices;
using TSelf = PaintDotNet.Numerics.Vector4Int32Loader;
using TVector = System.Runtime.Intrinsics.Vector128<int>;

namespace PaintDotNet.Numerics;

internal readonly struct Vector4Int32Loader : IVector4Int32Loader<TVector>
{
    public static bool IsIdentity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => true;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static TVector ConvertToVector128(TVector value)
    {
        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TVector LoadVector128(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector128.Load((int*)p);
    }

    /// <summary>
    /// Eight ints means the element at p plus the next one, so p[1] must also be valid memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe System.Runtime.Intrinsics.Vector256<int> LoadVector256(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector256.Load((int*)p);
    }

    /// <summary>
    /// Spans four elements, p[0] to p[3], as sixteen ints.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe System.Runtime.Intrinsics.Vector512<int> LoadVector512(TVector* p)
    {
        return System.Runtime.Intrinsics.Vector512.Load((int*)p);
    }
}
