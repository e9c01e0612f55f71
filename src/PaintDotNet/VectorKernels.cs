/*
 * Swaps the first and third float of each Vector4 from a source buffer into a destination buffer,
 * leaving the second and fourth floats in place. The region entry checks that the sizes are equal,
 * then sends contiguous pairs through as one run and otherwise converts row pairs one at a time.
 * The extent entry checks that the lengths are equal. Every path ends in the pointer routine,
 * which takes blocks of 16, 8 and then 4 elements while enough remain, using wider registers only
 * when the CPU reports support, and finishes one element at a time.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet
{    
    internal static class VectorKernels
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertXyzw128ToZyxw128(RegionPtr<Vector4> dst, RegionPtr<Vector4> src)
        {
            RegionPtr.VerifyEqualSizes(dst, src);

            // When both regions are contiguous, each is handled as one long run, so the pointer
            // routine is called once instead of once per row.
            if (dst.IsContiguous && src.IsContiguous)
            {
                ConvertXyzw128ToZyxw128(dst.ContiguousExtent, src.ContiguousExtent);
                return;
            }

            RegionRowPtrEnumerator<Vector4, Vector4> rowEnumerator = RegionPtr.EnumerateRowsMultiple(dst, src);

            while (rowEnumerator.MoveNext())
            {
                ConvertXyzw128ToZyxw128Impl(rowEnumerator.Current1, rowEnumerator.Current2);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void ConvertXyzw128ToZyxw128(ExtentPtr<Vector4> dst, ExtentPtr<Vector4> src)
        {
            ExtentPtr.VerifyEqualLengths(dst, src);
            ConvertXyzw128ToZyxw128Impl(dst, src);
        }

        /// <summary>
        /// Reinterprets each Vector4 as a Vector128&lt;float&gt;. Both hold four floats, so
        /// dst.Length remains the element count for both pointers.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe void ConvertXyzw128ToZyxw128Impl(ExtentPtr<Vector4> dst, ExtentPtr<Vector4> src) => ConvertXyzw128ToZyxw128(
            (Vector128<float>*)dst.Ptr,
            (Vector128<float>*)src.Ptr,
            dst.Length);

        // [x, y, z, w] -> [z, y, x, w]
        private static unsafe void ConvertXyzw128ToZyxw128(
            Vector128<float>* pDst,
            Vector128<float>* pSrc,
            nint length)
        {
            // Process AVX-512 vectors (16 vectors at once)
            if (Avx512F.IsSupported)
            {
                // Each pass loads four 512-bit vectors of four elements each, so it reads and
                // writes 16 elements. When the loop exits, 0–15 elements are left.
                while (length >= 16)
                {
                    Vector512<float> vwxyxVec512a = Vector512.Load((float*)pSrc);
                    Vector512<float> vwxyxVec512b = Vector512.Load((float*)(pSrc + 4));
                    Vector512<float> vwxyxVec512c = Vector512.Load((float*)(pSrc + 8));
                    Vector512<float> vwxyxVec512d = Vector512.Load((float*)(pSrc + 12));

                    // Shuffle pattern [2,1,0,3] repeated 4 times for 512-bit vector
                    Vector512<float> shuffled1 = Avx512F.Permute4x32(vwxyxVec512a, 0b11000110); // [2,1,0,3] pattern
                    // Permute4x32 applies the same pattern inside every 128-bit lane, so each
                    // Vector4 is reordered on its own and no float moves into a neighbouring
                    // element.
                    Vector512<float> shuffled2 = Avx512F.Permute4x32(vwxyxVec512b, 0b11000110);
                    Vector512<float> shuffled3 = Avx512F.Permute4x32(vwxyxVec512c, 0b11000110);
                    Vector512<float> shuffled4 = Avx512F.Permute4x32(vwxyxVec512d, 0b11000110);

                    Vector512.Store(shuffled1, (float*)pDst);
                    Vector512.Store(shuffled2, (float*)(pDst + 4));
                    Vector512.Store(shuffled3, (float*)(pDst + 8));
                    Vector512.Store(shuffled4, (float*)(pDst + 12));

                    length -= 16;
                    pDst += 16;
                    pSrc += 16;
                }
            }

            // Process AVX2 vectors (8 vectors at once)
            if (Avx2.IsSupported)
            {
                // Each 256-bit load covers two elements, hence the offsets 0, 2, 4 and 6. After
                // the AVX-512 loop this loop runs at most once; without AVX-512 it handles every
                // 8-element block.
                while (length >= 8)
                {
                    Vector256<float> vecyxw256a = Vector256.Load((float*)pSrc);
                    Vector256<float> vecyxw256b = Vector256.Load((float*)(pSrc + 2));
                    Vector256<float> vecyxw256c = Vector256.Load((float*)(pSrc + 4));
                    Vector256<float> vecyxw256d = Vector256.Load((float*)(pSrc + 6));

                    // Apply the pattern [2,1,0,3] to get [z,y,x,w]
                    // This corresponds to shuffle control 0b11_00_01_10 = 0xC6
                    Vector256<float> shuffled1 = Avx.Permute(vecyxw256a, 0b11000110);
                    // Avx.Permute also works within each 128-bit half, so both elements in the
                    // register get the same reordering.
                    Vector256<float> shuffled2 = Avx.Permute(vecyxw256b, 0b11000110);
                    Vector256<float> shuffled3 = Avx.Permute(vecyxw256c, 0b11000110);
                    Vector256<float> shuffled4 = Avx.Permute(vecyxw256d, 0b11000110);

                    Vector256.Store(shuffled1, (float*)pDst);
                    Vector256.Store(shuffled2, (float*)(pDst + 2));
                    Vector256.Store(shuffled3, (float*)(pDst + 4));
                    Vector256.Store(shuffled4, (float*)(pDst + 6));

                    length -= 8;
                    pDst += 8;
                    pSrc += 8;
                }
            }

            // Process SSE2 vectors
            while (length >= 4)
            {
                // Each 128-bit vector here is exactly one element, so four elements are converted
                // per pass.
                Vector128<int> shuffleIndices = Vector128.Create(2, 1, 0, 3);

                Vector128<float> vec128a = Vector128.Load((float*)pSrc);
                Vector128<float> vec128b = Vector128.Load((float*)(pSrc + 1));
                Vector128<float> vec128c = Vector128.Load((float*)(pSrc + 2));
                Vector128<float> vec128d = Vector128.Load((float*)(pSrc + 3));

                vec128a = Vector128.Shuffle(vec128a, shuffleIndices);
                vec128b = Vector128.Shuffle(vec128b, shuffleIndices);
                vec128c = Vector128.Shuffle(vec128c, shuffleIndices);
                vec128d = Vector128.Shuffle(vec128d, shuffleIndices);

                vec128a.Store((float*)pDst);
                vec128b.Store((float*)(pDst + 1));
                vec128c.Store((float*)(pDst + 2));
                vec128d.Store((float*)(pDst + 3));

                length -= 4;
                pDst += 4;
                pSrc += 4;
            }

            // Process remaining single vector.
            while (length > 0)
            {
                // Handles the last 0–3 elements. For example, with AVX-512 and AVX2 and a length
                // of 29, the loops take 16, then 8, then 4, and this loop takes 1.
                Vector128<int> shuffleIndices = Vector128.Create(2, 1, 0, 3);
                Vector128<float> vec128 = Vector128.Load((float*)pSrc);
                vec128 = Vector128.Shuffle(vec128, shuffleIndices);
                vec128.Store((float*)pDst);

                length--;
                pDst++;
                pSrc++;
            }
        }
    }
}
