/*
 * Builds a 512-entry float lookup table once, when the class is statically initialized, and
 * defines the policy structs that choose premultiplication and channel swizzling. The table is
 * kept in two fields: the array, which keeps it reachable, and a raw pointer for unchecked
 * indexing.
 */
using PaintDotNet.Imaging;
using PointerToolkit;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Numerics;

partial class Operators
{
    public static class Xyza32SrgbToXyza128FloatScRgb
    {
        private static unsafe (float[] floats, Ptr<float> ptr) CreateSrgbUI8ToF32AndDivA255Table()
        {
            // The array is allocated pinned so it never moves, which keeps the pointer taken below
            // valid after the fixed block ends.
            float[] floats = GC.AllocateUninitializedArray<float>(512, pinned: true);
            ReadOnlySpan<float> span = GammaHelpers.SrgbUI8ToLinearF32Table;
            // The first 256 entries are copied from GammaHelpers.SrgbUI8ToLinearF32Table; CopyTo
            // throws if that source holds more than 256 values.
            span.CopyTo(floats.AsSpan()[..256]);

            for (int i = 256; i < 512; ++i)
            {
                // Entries 256 to 511 map a byte value v to v / 255 with no gamma step. For
                // example, index 383 gives 127 / 255 ≈ 0.498 and index 511 gives 1.0.
                floats[i] = (float)((i - 256) / 255.0);
            }

            fixed (float* ptr = floats)
            {
                return (floats, (Ptr<float>)ptr);
            }
        }

        private static readonly (float[] floats, Ptr<float> ptr) srgbUI8ToF32AndDivA255Table = CreateSrgbUI8ToF32AndDivA255Table();

        /// <summary>
        /// Static initializers run in textual order, so this field must stay below
        /// srgbUI8ToF32AndDivA255Table or it would read the still-default tuple.
        /// </summary>
        private static readonly unsafe float* pSrgbUI8ToF32AndDivA255Table = (float*)srgbUI8ToF32AndDivA255Table.ptr;

        internal static class Policy
        {
            public readonly struct None : IPolicy<None>
            {
                public static bool PremultiplyOutput => false;
                public static bool SwizzleXyzwToZyxw => false;
            }

            public readonly struct Premultiply : IPolicy<Premultiply>
            {
                public static bool PremultiplyOutput => true;
                public static bool SwizzleXyzwToZyxw => false;
            }

            public readonly struct Swizzle : IPolicy<Swizzle>
            {
                public static bool PremultiplyOutput => false;
                public static bool SwizzleXyzwToZyxw => true;
            }

            public readonly struct SwizzleAndPremultiply : IPolicy<SwizzleAndPremultiply>
            {
                public static bool PremultiplyOutput => true;
                public static bool SwizzleXyzwToZyxw => true;
            }
        }

        internal interface IPolicy<TSelf>
            where TSelf : IPolicy<TSelf>
        {
            static abstract bool PremultiplyOutput { get; }
            static abstract bool SwizzleXyzwToZyxw { get; }
        }
    }
}
