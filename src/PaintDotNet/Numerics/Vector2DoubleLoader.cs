/*
 * Loads pairs of doubles that are already stored as Vector128<double> elements into 128-, 256- or
 * 512-bit vectors, with no conversion, for code that is generic over IVector2DoubleLoader.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Numerics
{
    internal readonly struct Vector2DoubleLoader : IVector2DoubleLoader<Vector128<double>>
    {
        /// <summary>
        /// True because ConvertToVector128 returns its input unchanged.
        /// </summary>
        public static bool IsIdentity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector128<double> ConvertToVector128(Vector128<double> value) => value;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static Vector128<double> LoadVector128(Vector128<double>* p) => Vector128.Load((double*)p);

        /// <summary>
        /// Reads four doubles, which is two consecutive elements starting at p, so both must be
        /// readable.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static Vector256<double> LoadVector256(Vector128<double>* p) => Vector256.Load((double*)p);

        /// <summary>
        /// Reads eight doubles, which is four consecutive elements starting at p.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe static Vector512<double> LoadVector512(Vector128<double>* p) => Vector512.Load((double*)p);
    }
}
