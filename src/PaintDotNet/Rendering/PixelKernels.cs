/*
 * Per-pixel kernels over 32-bit BGRA and 8-bit alpha buffers: alpha masking, premultiply and
 * unpremultiply, scaling alpha by a mask or a constant, clearing transparent pixels, pulling out
 * one channel, equality and uniformity tests, and overwrite/underwrite blends. Most operations
 * come in layers. A RegionPtr entry point checks sizes, then runs once over the whole buffer when
 * every region reports contiguous storage, or once per row otherwise. An ExtentPtr or
 * pointer-plus-length kernel does the actual work, usually through 256-bit or 128-bit vector loops
 * chosen by CPU support, followed by scalar loops for the leftover pixels. A few kernels build on
 * others: ApplyAlphaMask calls MultiplyBgra32ByAlpha8Extent, the dishonest-alpha check calls
 * ConvertPbgra32ToBgra32, and MultiplyAlpha8ByConst calls Clear. No mutable state is shared; the
 * scalar unpremultiply only reads a lookup table passed by ref.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Runtime;
using PointerToolkit;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides pixel processing kernels.
    /// </summary>
    public static partial class PixelKernels
    {
        /// <summary>
        /// Applies an alpha mask to copy a src to a dst.
        /// </summary>
        /// <param name="dst">The destination.</param>
        /// <param name="src">The source.</param>
        /// <param name="mask">The mask.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void ApplyAlphaMask(RegionPtr<ColorBgra32> dst, RegionPtr<ColorBgra32> src, RegionPtr<ColorAlpha8> mask)
        {
            // Sizes are checked once here, so the row branch can call the unchecked extent kernel;
            // the contiguous branch still goes through the checked extent overload, which verifies
            // lengths again.
            RegionPtr.VerifyEqualSizes(dst, src, mask);

            // When all three regions report contiguous storage, each is taken as one extent and
            // the kernel runs once over every pixel; otherwise the rows are walked together.
            if (dst.IsContiguous && src.IsContiguous && mask.IsContiguous)
            {
                var dstExtent = dst.ContiguousExtent;
                var srcExtent = src.ContiguousExtent;
                var maskExtent = mask.ContiguousExtent;

                ApplyAlphaMask(dstExtent, srcExtent, maskExtent);
            }
            else
            {
                // EnumerateRowsMultiple steps the three regions in lockstep, so Current1, Current2
                // and Current3 always refer to the same row of dst, src and mask, and padding
                // between rows is never touched.
                var rowEnumerator = RegionPtr.EnumerateRowsMultiple(dst, src, mask);

                while (rowEnumerator.MoveNext())
                {
                    var dstExtent = rowEnumerator.Current1.Extent;
                    var srcExtent = rowEnumerator.Current2.Extent;
                    var maskExtent = rowEnumerator.Current3.Extent;

                    PixelKernels.ApplyAlphaMaskUnchecked(dstExtent, srcExtent, maskExtent);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void ApplyAlphaMask(
            ExtentPtr<ColorBgra32> dst,
            ExtentPtr<ColorBgra32> src,
            ExtentPtr<ColorAlpha8> mask)
        {
            // Throws on a length mismatch before reaching the raw pointer kernel, which assumes
            // dst, src and mask each hold dst.Length elements.
            ExtentPtr.VerifyEqualLengths(dst, src, mask);
            ApplyAlphaMaskUnchecked(dst, src, mask);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ApplyAlphaMaskUnchecked(
            ExtentPtr<ColorBgra32> dst,
            ExtentPtr<ColorBgra32> src,
            ExtentPtr<ColorAlpha8> mask)
        {
            // dst.Length is used as the count for all three pointers, so every caller must already
            // have established equal lengths.
            ApplyAlphaMask(dst.Ptr, src.Ptr, mask.Ptr, dst.Length);
        }

        /// <summary>
        /// Works in three passes over the same count: copy src into dst, scale each dst alpha by
        /// its mask byte, then zero whole pixels whose mask byte is zero, because the scaling pass
        /// changes only alpha and leaves B, G and R in place. The pointers and length are locals,
        /// so the copy and scale calls see the full range, and the final pass counts length down
        /// through 16-pixel, 4-pixel and single-pixel loops.
        /// </summary>
        internal static unsafe void ApplyAlphaMask(
            [DisallowNull] ColorBgra32* pDst,
            [DisallowNull] ColorBgra32* pSrc,
            [DisallowNull] ColorAlpha8* pMask,
            nint length)
        {
            // Copy the source pixels to the destination directly.
            BufferUtil.Copy(pDst, pSrc, checked(length * sizeof(ColorBgra32)));

            // Multiply alpha with mask byte
            MultiplyBgra32ByAlpha8Extent(pDst, pMask, length);

            // Pixels where the mask is zero are cleared to transparent black.
            for (; length >= 16; length -= 16)
            {
                // Four 128-bit loads cover 16 pixels, matching the 16 mask bytes read by the
                // single byte load below.
                var dstVec0 = Vector128.Load<uint>((uint*)pDst);
                var dstVec1 = Vector128.Load<uint>((uint*)(pDst + 4));
                var dstVec2 = Vector128.Load<uint>((uint*)(pDst + 8));
                var dstVec3 = Vector128.Load<uint>((uint*)(pDst + 12));

                var maskVecBytes = Vector128.Load<byte>((byte*)pMask);
                // Equals yields 0xFF in each byte whose mask value is zero and 0x00 in every other
                // byte.
                var maskByteIsZeroVec = Vector128.Equals(maskVecBytes, Vector128<byte>.Zero);
                // Viewing the flags as signed bytes makes Widen sign-extend, so 0xFF (-1) grows
                // into all-ones 16-bit and then 32-bit lanes, while 0x00 stays zero.
                var maskByteIsZeroSignedVec = maskByteIsZeroVec.AsSByte();
                var (maskByteIsZeroVecLo, maskByteIsZeroVecHi) = Vector128.Widen(maskByteIsZeroSignedVec);

                // The second widening turns the 16 flags into four vectors of four 32-bit lanes:
                // Lo0 covers mask bytes 0-3, Hi0 bytes 4-7, Lo1 bytes 8-11 and Hi1 bytes 12-15,
                // which lines up with dstVec0 to dstVec3.
                var (maskByteIsZeroMasksLo0, maskByteIsZeroMasksHi0) = Vector128.Widen(maskByteIsZeroVecLo);
                var (maskByteIsZeroMasksLo1, maskByteIsZeroMasksHi1) = Vector128.Widen(maskByteIsZeroVecHi);

                // AndNot keeps dst where the lane is zero and clears the whole pixel where it is
                // all ones. Example: mask bytes 0, 200, 0, 255 give lanes FFFFFFFF, 0, FFFFFFFF,
                // 0, so pixels 0 and 2 become 0 and pixels 1 and 3 keep their scaled values.
                var outVec0 = Vector128.AndNot(dstVec0, maskByteIsZeroMasksLo0.AsUInt32());
                var outVec1 = Vector128.AndNot(dstVec1, maskByteIsZeroMasksHi0.AsUInt32());
                var outVec2 = Vector128.AndNot(dstVec2, maskByteIsZeroMasksLo1.AsUInt32());
                var outVec3 = Vector128.AndNot(dstVec3, maskByteIsZeroMasksHi1.AsUInt32());

                Vector128.Store(outVec0, (uint*)pDst);
                Vector128.Store(outVec1, (uint*)(pDst + 4));
                Vector128.Store(outVec2, (uint*)(pDst + 8));
                Vector128.Store(outVec3, (uint*)(pDst + 12));

                // Each pass consumes 16 pixels and 16 one-byte mask entries.
                pDst += Vector128<uint>.Count * 4;
                pMask += Vector128<byte>.Count;
            }

            for (; length >= 4; length -= 4)
            {
                var dstVec = Vector128.Load<uint>((uint*)pDst);

                // Four mask bytes are read together; Equals then gives an all-ones lane for each
                // zero entry, and AndNot clears the matching pixel.
                var maskVecInts = Numerics.VectorUtil.ConvertByteX4ToVector128UInt32((uint*)pMask);
                var maskIsZeroVec = Vector128.Equals(maskVecInts, Vector128<uint>.Zero);

                var outVec = Vector128.AndNot(dstVec, maskIsZeroVec);
                Vector128.Store(outVec, (uint*)pDst);

                pDst += Vector128<uint>.Count;
                // Vector128<uint>.Count is 4, so the mask pointer also moves by four one-byte
                // entries, in step with the four pixels.
                pMask += Vector128<uint>.Count;
            }

            for (; length > 0; --length)
            {
                // Handles the last zero to three pixels with the same rule as the vector loops.
                if (pMask->A == 0)
                {
                    *(uint*)pDst = 0;
                }

                ++pDst;
                ++pMask;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe bool ArePixelsEqual<TPixel>(
            RegionPtr<TPixel> region1,
            RegionPtr<TPixel> region2) where TPixel : unmanaged
        {
            // Regions of different sizes can never match, so this returns false before any memory
            // is read.
            if (region1.Size != region2.Size)
            {
                return false;
            }

            return ArePixelsEqual(region1.Ptr, region1.Size, region1.Stride, region2.Ptr, region2.Stride);
        }

        internal static unsafe bool ArePixelsEqual<TPixel>(
            [DisallowNull] TPixel* pScan0_1,
            SizeInt32 size,
            int stride1,
            [DisallowNull] TPixel* pScan0_2,
            int stride2) where TPixel : unmanaged
        {
            // checked makes an overflowing row width throw instead of wrapping to a wrong byte
            // count.
            int rowByteCount = checked(size.width * sizeof(TPixel));
            // With equal strides that match the packed row width there is no padding, so both
            // buffers are compared as one block; the long product keeps large images from
            // overflowing int.
            if (stride1 == stride2 && rowByteCount == stride1)
            {
                long length = rowByteCount * (long)size.height;
                return BufferUtil.BitwiseEquals(pScan0_1, pScan0_2, length);
            }
            else
            {
                // Otherwise only rowByteCount bytes of each row are compared, so padding past the
                // row end never affects the result, and the loop stops at the first row that
                // differs.
                var buffer1Current = pScan0_1;
                var buffer2Current = pScan0_2;

                for (int y = 0; y < size.height; ++y)
                {
                    if (!BufferUtil.BitwiseEquals(buffer1Current, buffer2Current, rowByteCount))
                    {
                        return false;
                    }

                    buffer1Current = UnsafePtr.AddByteOffset(buffer1Current, stride1);
                    buffer2Current = UnsafePtr.AddByteOffset(buffer2Current, stride2);
                }

                // A height of zero reaches here without comparing anything and counts as equal.
                return true;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe bool ArePixelsHomogenous<TPixel>(
            RegionPtr<TPixel> region,
            out TPixel color) where TPixel : unmanaged
        {
            return ArePixelsHomogenous(region.Ptr, region.Size, region.Stride, out color);
        }

        internal static unsafe bool ArePixelsHomogenous<TPixel>(
            [DisallowNull] TPixel* pBuffer,
            SizeInt32 size,
            int stride,
            out TPixel color) where TPixel : unmanaged
        {
            // color is always set to the first pixel, even on a false result, so it only means
            // something when the method returns true.
            color = *pBuffer;
            int rowByteCount = checked(size.width * sizeof(TPixel));

            // With no row padding the whole buffer is tested in one call; BitwiseIsHomogenous is
            // given an element count here, not a byte count.
            if (stride == rowByteCount)
            {
                long totalElements = size.width * (long)size.height;

                if (!BufferUtil.BitwiseIsHomogenous(pBuffer, totalElements))
                {
                    return false;
                }
            }
            else
            {
                var buffer1Current = pBuffer;

                // Each row's width elements are compared against the first pixel; the stride skips
                // padding, and the first row with a mismatch returns false.
                for (int y = 0; y < size.height; ++y)
                {
                    if (!BufferUtil.BitwiseAllEqualTo(buffer1Current, color, size.width))
                    {
                        return false;
                    }

                    buffer1Current = UnsafePtr.AddByteOffset(buffer1Current, stride);
                }
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void Clear<TPixel>(
            [DisallowNull] TPixel* pScan0,
            SizeInt32 size,
            int stride) where TPixel : unmanaged
        {
            // Wraps the raw pointer, size and stride in a region so that the region's Clear does
            // the work; MultiplyAlpha8ByConst relies on this when alpha is zero.
            var region = new RegionPtr<TPixel>(pScan0, size, stride);
            region.Clear();
        }

        /// <summary>
        /// Clears all fully transparent pixels to transparent black.
        /// </summary>
        /// <param name="region">The surface to clear on.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ClearTransparentColors(RegionPtr<ColorBgra32> region)
        {
            // Contiguous regions are handled in one call; otherwise each row's extent is processed
            // separately, so bytes between rows are left untouched.
            if (region.IsContiguous)
            {
                var extent = region.ContiguousExtent;
                ClearTransparentColors(extent);
            }
            else
            {
                foreach (var row in region.Rows)
                {
                    var extent = row.Extent;
                    ClearTransparentColors(extent);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ClearTransparentColors(ExtentPtr<ColorBgra32> extent)
        {
            ClearTransparentColors(extent.Ptr, extent.Length);
        }

        /// <summary>
        /// A pixel is kept only when its 32-bit value is at least 0x01000000, that is when its top
        /// byte, the alpha position the scalar tail tests, is nonzero; every other pixel has all
        /// four bytes set to zero.
        /// </summary>
        internal static unsafe void ClearTransparentColors(
            [DisallowNull] ColorBgra32* pExtent,
            nint length)
        {
#pragma warning disable format

            var pCurr = pExtent;

            // The 8-pixel loop runs only with hardware Vector256 support; the 4-pixel Vector128
            // loop below runs in every case on whatever is left, and the scalar loop finishes the
            // last zero to three pixels.
            if (Vector256.IsHardwareAccelerated)
            {
                for (; length >= Vector256<int>.Count; length -= Vector256<int>.Count)
                {
                    var pixelsVec = Vector256.Load<byte>((byte*)pCurr);
                    // The vector compare is signed, so subtracting int.MinValue flips the sign bit
                    // and turns the unsigned test value > 0x00FFFFFF into a signed test against
                    // 0x80FFFFFF. Example: 0x00123456 becomes 0x80123456, which is not greater, so
                    // its lane mask is 0 and the pixel is cleared; 0x01000000 becomes 0x81000000,
                    // which is greater, so the all-ones mask keeps it.
                    var result = Vector256.AsByte(Vector256.BitwiseAnd(
                        Vector256.AsInt32(pixelsVec),
                        Vector256.GreaterThan(Vector256.Subtract(Vector256.AsInt32(pixelsVec), Vector256.Create(int.MinValue)), Vector256.Create(unchecked((int)0x80FFFFFF)))));

                    Vector256.Store(result, (byte*)pCurr);
                    pCurr += Vector256<int>.Count;
                }
            }

            for (; length >= Vector128<int>.Count; length -= Vector128<int>.Count)
            {
                // Same sign-flip compare and AND as the 256-bit loop, four pixels per pass.
                var pixelsVec = Vector128.Load<byte>((byte*)pCurr);
                var result = Vector128.AsByte(Vector128.BitwiseAnd(
                    Vector128.AsInt32(pixelsVec),
                    Vector128.GreaterThan(Vector128.Subtract(Vector128.AsInt32(pixelsVec), Vector128.Create(int.MinValue)), Vector128.Create(unchecked((int)0x80FFFFFF)))));

                Vector128.Store(result, (byte*)pCurr);
                pCurr += Vector128<int>.Count;
            }

            for (; length > 0; --length)
            {
                // An unsigned compare needs no sign flip: any value below 0x01000000 has a zero
                // top byte.
                if (*(uint*)pCurr < 0x01_00_00_00)
                {
                    *(uint*)pCurr = 0;
                }

                ++pCurr;
            }

#pragma warning restore format
        }

        internal static void ConvertBgr24ToBgra32(
            RegionPtr<ColorBgr24> src,
            RegionPtr<ColorBgra32> dst)
        {
            // Throws on a size mismatch, which lets both branches below use the unchecked extent
            // kernel.
            RegionPtr.VerifyEqualSizes(src, dst);

            if (src.IsContiguous && dst.IsContiguous)
            {
                var srcExtent = src.ContiguousExtent;
                var dstExtent = dst.ContiguousExtent;
                ConvertBgr24ToBgra32ExtentUnchecked(srcExtent, dstExtent);
            }
            else
            {
                // Rows are walked in lockstep, so padding in either region is never read or
                // written.
                var rowEnumerator = RegionPtr.EnumerateRowsMultiple(src, dst);

                while (rowEnumerator.MoveNext())
                {
                    var rowSrc = (ExtentPtr<ColorBgr24>)rowEnumerator.Current1;
                    var rowDst = (ExtentPtr<ColorBgra32>)rowEnumerator.Current2;

                    ConvertBgr24ToBgra32ExtentUnchecked(rowSrc, rowDst);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void ConvertBgr24ToBgra32Extent(
            ExtentPtr<ColorBgr24> src,
            ExtentPtr<ColorBgra32> dst)
        {
            // Lengths are verified here, then the same unchecked path is taken.
            ExtentPtr.VerifyEqualLengths(src, dst);
            ConvertBgr24ToBgra32ExtentUnchecked(src, dst);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe void ConvertBgr24ToBgra32ExtentUnchecked(
            ExtentPtr<ColorBgr24> src,
            ExtentPtr<ColorBgra32> dst)
        {
            // src.Length drives the loop, so the caller must already have made dst at least as
            // long.
            ConvertBgr24ToBgra32Extent(src.Ptr, dst.Ptr, src.Length);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [SuppressMessage("Style", "IDE0054:Use compound assignment", Justification = "Preserve quality of generated code")]
        internal static unsafe void ConvertBgr24ToBgra32Extent(
            [DisallowNull] ColorBgr24* pSrc,
            [DisallowNull] ColorBgra32* pDst,
            nint length)
        {
            // Each pixel goes through the explicit ColorBgr24-to-ColorBgra32 conversion one at a
            // time; this conversion has no vector path.
            for (; length > 0; --length)
            {
                *pDst = (ColorBgra32)(*pSrc);

                ++pDst;
                ++pSrc;
            }
        }

        /// <summary>
        /// Premultiplies the alpha of each pixel in the region <paramref name="region" />, modifying <paramref name="region"/> in place.
        /// </summary>
        /// <param name="region">The surface to premultiply.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertBgra32ToPbgra32(RegionPtr<ColorPbgra32> region)
        {
            // The extent kernel walks bytes from Ptr to EndPtr without skipping anything, so a
            // region with gaps between rows is converted row by row instead.
            if (region.IsContiguous)
            {
                var extent = region.ContiguousExtent;
                ConvertBgra32ToPbgra32(extent);
            }
            else
            {
                foreach (var row in region.Rows)
                {
                    var extent = row.Extent;
                    ConvertBgra32ToPbgra32(extent);
                }
            }
        }

        /// <summary>
        /// Premultiplies in place: B, G and R each become round(c * A / 255) while A is kept,
        /// computed as (c * A + 128) * 257 &gt;&gt; 16. With SSSE3 and at least eight pixels it
        /// runs the AVX2 or SSE loop and returns from inside it; otherwise the scalar loop below
        /// handles every pixel.
        /// </summary>
        internal static unsafe void ConvertBgra32ToPbgra32(ExtentPtr<ColorPbgra32> extent)
        {
            byte* pCurr = (byte*)extent.Ptr;
            byte* pEnd = (byte*)extent.EndPtr;

            // The eight-pixel minimum guarantees at least one whole 32-byte vector for AVX2 (two
            // 16-byte vectors for SSE), so pLast below never falls before the start of the extent.
            if (Ssse3.IsSupported && extent.Length >= Vector256<uint>.Count)
            {
                // Control bytes for Shuffle: an index of 0x80 zeroes the output byte, so each
                // 16-bit lane receives the byte at position 3, 7, 11 or 15 of its pixel, the alpha
                // position, with a zero high byte.
                ReadOnlySpan<byte> alphaShuffleBytes = new byte[] { 3, 0x80, 3, 0x80, 7, 0x80, 7, 0x80, 11, 0x80, 11, 0x80, 15, 0x80, 15, 0x80 };

                if (Avx2.IsSupported)
                {
                    // Adding 128 and then keeping the high 16 bits of a multiply by 257 divides a
                    // 16-bit product by 255 with rounding.
                    var roundingVec = Vector256.Create((ushort)128);
                    var divideVec = Vector256.Create((ushort)257);
                    // As 16-bit lanes this is 0x00FF in the upper half of every pixel; OR-ing it
                    // into the G/A vector replaces alpha with 255, so the alpha slot computes A *
                    // 255 / 255 and comes back unchanged.
                    var alphaOrMaskVec = Vector256.Create(0x00FF0000_00FF0000UL).AsUInt16();
                    // Shifting right by two bytes moves 0x00FF into the lower halves, and OR-ing
                    // with the unshifted value gives 0x00FF in every 16-bit lane, which masks out
                    // the low bytes (B and R).
                    var colorMaskVec = Avx2.Or(Avx2.ShiftRightLogical128BitLane(alphaOrMaskVec, 2), alphaOrMaskVec);
                    // The 16-byte control is repeated in both 128-bit halves because the AVX2 byte
                    // shuffle works within each half.
                    var alphaShuffleVec = Avx2.BroadcastVector128ToVector256(UnsafeUtil.DangerousAddressOf(alphaShuffleBytes));

                    // The last full vector is saved up front so the tail can be redone with overlap.
                    byte* pLast = pEnd - Vector256<byte>.Count;
                    // Read before any store, so lastVec holds the last 32 bytes as they were
                    // before premultiplying.
                    var lastVec = Avx.LoadVector256(pLast);

                    while (true)
                    {
                        var pixelsVec = Avx.LoadVector256(pCurr);
                        // alphaVec holds each pixel's alpha in both of its 16-bit lanes, brVec
                        // holds B in the low lane and R in the high lane, and gaVec holds G and
                        // 255.
                        var alphaVec = Avx2.Shuffle(pixelsVec, alphaShuffleVec).AsUInt16();
                        var brVec = Avx2.And(pixelsVec.AsUInt16(), colorMaskVec);
                        var gaVec = Avx2.Or(Avx2.ShiftRightLogical(pixelsVec.AsUInt16(), 8), alphaOrMaskVec);
                        // Example with B = 200 and A = 128: 200 * 128 + 128 = 25728, and 25728 *
                        // 257 >> 16 = 100, the same as 200 * 128 / 255 = 100.4 rounded. For the
                        // alpha slot, (255 * A + 128) * 257 >> 16 gives back A for every A from 0
                        // to 255. Products stay below 65536, so the 16-bit lanes never overflow.
                        brVec = Avx2.Add(Avx2.MultiplyLow(brVec, alphaVec), roundingVec);
                        var gaProdVec = Avx2.Add(Avx2.MultiplyLow(gaVec, alphaVec), roundingVec);
                        brVec = Avx2.MultiplyHigh(brVec, divideVec);
                        // The G and A results are shifted back into the high bytes and OR-ed with
                        // B and R in the low bytes, rebuilding BGRA order.
                        pixelsVec = Avx2.Or(Avx2.ShiftLeftLogical(Avx2.MultiplyHigh(gaProdVec, divideVec), 8), brVec).AsByte();
                        Avx.Store(pCurr, pixelsVec);
                        pCurr += Vector256<byte>.Count;

                        // Being past pLast means fewer than 32 unprocessed bytes remain before
                        // pEnd.
                        if (pCurr > pLast)
                        {
                            // pCurr has reached pEnd and every byte is done; returning here also
                            // skips the scalar loop.
                            if (pCurr >= pLast + Vector256<byte>.Count)
                            {
                                return;
                            }

                            // Otherwise pCurr is rewound to pLast and the saved unmodified bytes
                            // are written back, undoing the overlapping pixels that were already
                            // premultiplied, so the next pass premultiplies every pixel of the
                            // last vector exactly once. Example: 10 pixels are 40 bytes and pLast
                            // is byte 8; the first pass does bytes 0-31, then bytes 8-39 are
                            // restored and redone, and pCurr lands on 40.
                            nint overlap = UnsafeUtil.ByteOffset(pLast, pCurr);
                            pCurr = UnsafeUtil.SubtractOffset(pCurr, overlap);
                            Avx.Store(pCurr, lastVec);
                        }
                    }
                }
                else
                {
                    // Same algorithm as the AVX2 branch, using 16-byte vectors of four pixels
                    // each.
                    var roundingVec = Vector128.Create((ushort)128);
                    var divideVec = Vector128.Create((ushort)257);
                    var alphaOrMaskVec = Vector128.Create(0x00FF0000_00FF0000UL).AsUInt16();
                    var colorMaskVec = Sse2.Or(Sse2.ShiftRightLogical128BitLane(alphaOrMaskVec, 2), alphaOrMaskVec);
                    var alphaShuffleVec = Sse2.LoadVector128(UnsafeUtil.DangerousAddressOf(alphaShuffleBytes));

                    // Saved before the loop for the same overlap restore as the AVX2 branch.
                    byte* pLast = pEnd - Vector128<byte>.Count;
                    var lastVec = Sse2.LoadVector128(pLast);

                    while (true)
                    {
                        var pixelsVec = Sse2.LoadVector128(pCurr);
                        var alphaVec = Ssse3.Shuffle(pixelsVec, alphaShuffleVec).AsUInt16();
                        var brVec = Sse2.And(pixelsVec.AsUInt16(), colorMaskVec);
                        var gaVec = Sse2.Or(Sse2.ShiftRightLogical(pixelsVec.AsUInt16(), 8), alphaOrMaskVec);
                        brVec = Sse2.Add(Sse2.MultiplyLow(brVec, alphaVec), roundingVec);
                        var gaProdVec = Sse2.Add(Sse2.MultiplyLow(gaVec, alphaVec), roundingVec);
                        brVec = Sse2.MultiplyHigh(brVec, divideVec);
                        pixelsVec = Sse2.Or(Sse2.ShiftLeftLogical(Sse2.MultiplyHigh(gaProdVec, divideVec), 8), brVec).AsByte();
                        Sse2.Store(pCurr, pixelsVec);
                        pCurr += Vector128<byte>.Count;

                        if (pCurr > pLast)
                        {
                            if (pCurr >= pLast + Vector128<byte>.Count)
                            {
                                return;
                            }

                            nint overlap = UnsafeUtil.ByteOffset(pLast, pCurr);
                            pCurr = UnsafeUtil.SubtractOffset(pCurr, overlap);
                            Sse2.Store(pCurr, lastVec);
                        }
                    }
                }
            }

            while (pCurr < pEnd)
            {
                // Scalar form of the vector arithmetic: c * A * 257 + 32896 equals (c * A + 128) *
                // 257, so the shift by 16 gives the same rounded c * A / 255. Example: c = 200 and
                // A = 128 give 6612096 >> 16 = 100.
                uint alphaScale = pCurr[3] * 257u;
                uint b = (pCurr[0] * alphaScale + 32896u) >> 16;
                uint g = (pCurr[1] * alphaScale + 32896u) >> 16;
                uint r = (pCurr[2] * alphaScale + 32896u) >> 16;

                pCurr[0] = (byte)b;
                pCurr[1] = (byte)g;
                pCurr[2] = (byte)r;

                // Alpha at pCurr[3] is left as it is; move on to the next 4-byte pixel.
                pCurr += sizeof(ColorBgra32);
            }
        }

        /// <summary>
        /// Converts premultiplied alpha pixels to straight alpha by dividing by the alpha channel,
        /// modifying <paramref name="region" /> in place.
        /// </summary>
        /// <param name="region">The surface to un-premultiply.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertPbgra32ToBgra32(RegionPtr<ColorBgra32> region)
        {
            // ByteUtil.UnscaleLookupRef is the table for the scalar tail; the ref is threaded
            // through the private overloads so it is fetched once per call instead of once per
            // row.
            ConvertPbgra32ToBgra32(region, ref ByteUtil.UnscaleLookupRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void ConvertPbgra32ToBgra32(RegionPtr<ColorBgra32> extent, ref byte unscaleLookup)
        {
            // One call over the whole buffer when contiguous, otherwise one call per row, all
            // sharing the same lookup ref.
            if (extent.IsContiguous)
            {
                ConvertPbgra32ToBgra32Extent(extent.ContiguousExtent, ref unscaleLookup);
            }
            else
            {
                foreach (var row in extent.Rows)
                {
                    ConvertPbgra32ToBgra32Extent((ExtentPtr<ColorBgra32>)row, ref unscaleLookup);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ConvertPbgra32ToBgra32Extent(ExtentPtr<ColorBgra32> extent)
        {
            // Extent entry point that supplies the default lookup table.
            ConvertPbgra32ToBgra32Extent(extent.Ptr, extent.Length, ref ByteUtil.UnscaleLookupRef);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe void ConvertPbgra32ToBgra32Extent(ExtentPtr<ColorBgra32> extent, ref byte unscaleLookup)
        {
            ConvertPbgra32ToBgra32Extent(extent.Ptr, extent.Length, ref unscaleLookup);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe void ConvertPbgra32ToBgra32Extent(ColorBgra32* pExtent, nint length)
        {
            ConvertPbgra32ToBgra32Extent(pExtent, length, ref ByteUtil.UnscaleLookupRef);
        }

        /// <summary>
        /// Unpremultiplies in place: B, G and R each become about c * 255 / A, clamped to 255, and
        /// A is kept; in the vector paths a pixel with A = 0 gets 0 in B, G and R. AVX2 handles
        /// eight pixels per step, SSE4.1 then handles four, and the scalar loop finishes whatever
        /// is left using the lookup table.
        /// </summary>
        private static unsafe void ConvertPbgra32ToBgra32Extent(ColorBgra32* pExtent, nint length, ref byte unscaleLookup)
        {
#pragma warning disable format
            var remainingLength = length;
            var pCurr = (byte*)pExtent;

            // Local helpers that only reinterpret vector bits; no value changes.
            static Vector256<byte> VectorCastToByte(Vector256<uint> vec) => vec.AsByte();
            static Vector256<int> VectorCastToInt32(Vector256<byte> vec) => vec.AsInt32();
            static Vector128<byte> VectorCastToByte128(Vector128<uint> vec) => vec.AsByte();
            static Vector128<int> VectorCastToInt32128(Vector128<byte> vec) => vec.AsInt32();

            // this is generally twice the speed of the non-SIMD version below,
            // however it does require AVX2 instructions
            if (Avx2.IsSupported && remainingLength >= Vector256<uint>.Count)
            {
                // 255 in every 32-bit lane; AND-ing a pixel vector with it keeps the low byte of
                // each pixel, the B channel, as an int.
                var oneVec = VectorCastToByte(Vector256.Create(255u));

                // These shuffle controls repeat the same four values in both 128-bit halves
                // because the AVX2 byte shuffle works within each half.
                var shuffleGcrxBemvVec = VectorCastToByte(Vector256.Create(
                    2155905025U, 2155905029U, 2155905033U, 2155905037U,
                    2155905025U, 2155905029U, 2155905033U, 2155905037U));

                var shuffleGcrxBemvByteVec = VectorCastToByte(Vector256.Create(
                    2155905026U, 2155905030U, 2155905034U, 2155905038U,
                    2155905026U, 2155905030U, 2155905034U, 2155905038U));

                var shuffleGcrxBemvXVec = VectorCastToByte(Vector256.Create(
                    2155905027U, 2155905031U, 2155905035U, 2155905039U,
                    2155905027U, 2155905031U, 2155905035U, 2155905039U));

                // Byte gather applied after packing to put each pixel's four result bytes back
                // together, repeated per half for the same reason.
                var rearrangeKsVec = Vector256.AsByte(Vector256.Create(
                    0, 4, 8, 12,
                    1, 5, 9, 13,
                    2, 6, 10, 14,
                    3, 7, 11, 15,
                    0, 4, 8, 12,
                    1, 5, 9, 13,
                    2, 6, 10, 14,
                    3, 7, 11, 15));

                // 16711935 is 255 * 65537; dividing it by alpha gives a factor with 16 fractional
                // bits, so (c * factor) >> 16 approximates c * 255 / A.
                var rgbxVec255 = Vector256.Create(16711935f);

                do
                {
                    var outPixelVec = Vector256.Load<byte>(pCurr);
                    // These int lanes are both the divisor and the values packed back unchanged as
                    // the fourth byte of each pixel.
                    var alphaIntVec = VectorCastToInt32(Avx2.Shuffle(outPixelVec, shuffleGcrxBemvXVec));
                    // Float division followed by truncation gives the factor. Example: A = 128
                    // gives 16711935 / 128 = 130562, and a channel of 100 becomes 100 * 130562 >>
                    // 16 = 199, against 100 * 255 / 128 = 199.2. For c = A = 255 the factor is
                    // 65537 and the result is 255.
                    var rcpAlphaIntVec256 = Avx.ConvertToVector256Int32WithTruncation(Avx.Divide(rgbxVec255, Avx.ConvertToVector256Single(alphaIntVec)));
                    // Dividing by zero gives a non-finite value whose integer conversion is
                    // meaningless, so lanes with zero alpha get a factor of 0 and their color
                    // channels come out 0.
                    var rcpAlphaIntVec = Avx2.AndNot(Avx2.CompareEqual(alphaIntVec, Vector256<int>.Zero), rcpAlphaIntVec256);

                    var rByteCoefInt3Vec = VectorCastToInt32(Avx2.Shuffle(outPixelVec, shuffleGcrxBemvByteVec));
                    var gByteCoefInt2Vec = VectorCastToInt32(Avx2.Shuffle(outPixelVec, shuffleGcrxBemvVec));
                    // B is simply the low byte of each pixel; the other two color channels come
                    // from the shuffles above.
                    var bByteCoefInt1Vec = VectorCastToInt32(Avx2.And(outPixelVec, oneVec));
                    bByteCoefInt1Vec = Avx2.MultiplyLow(bByteCoefInt1Vec, rcpAlphaIntVec);
                    gByteCoefInt2Vec = Avx2.MultiplyLow(gByteCoefInt2Vec, rcpAlphaIntVec);
                    rByteCoefInt3Vec = Avx2.MultiplyLow(rByteCoefInt3Vec, rcpAlphaIntVec);
                    bByteCoefInt1Vec = Avx2.ShiftRightLogical(bByteCoefInt1Vec, 16);
                    gByteCoefInt2Vec = Avx2.ShiftRightLogical(gByteCoefInt2Vec, 16);
                    rByteCoefInt3Vec = Avx2.ShiftRightLogical(rByteCoefInt3Vec, 16);
                    // Signed 32-to-16 packing and then unsigned 16-to-8 packing clamp any result
                    // above 255, which happens when a color byte exceeds its alpha. Within each
                    // 128-bit half the bytes end up grouped by channel, four of each, with alpha
                    // last.
                    var gcVec16 = Avx2.PackSignedSaturate(bByteCoefInt1Vec, gByteCoefInt2Vec);
                    var bxVec16 = Avx2.PackSignedSaturate(rByteCoefInt3Vec, alphaIntVec);
                    var bgrxVec = Avx2.PackUnsignedSaturate(gcVec16, bxVec16);
                    // The gather takes bytes 0, 4, 8, 12, then 1, 5, 9, 13 and so on, turning the
                    // channel-grouped layout back into four consecutive pixels per half.
                    bgrxVec = Avx2.Shuffle(bgrxVec, rearrangeKsVec);
                    Avx.Store(pCurr, bgrxVec);

                    pCurr += Vector256<byte>.Count;
                    remainingLength -= Vector256<uint>.Count;
                }
                while (remainingLength >= Vector256<uint>.Count);
            }

            // This loop also runs after the AVX2 loop, taking four to seven remaining pixels
            // there, or doing all the vector work when AVX2 is missing.
            if (Sse41.IsSupported && remainingLength >= 4)
            {
                var oneVec = VectorCastToByte128(Vector128.Create(255u));

                var shuffleGcrxBemvVec = VectorCastToByte128(Vector128.Create(
                    2155905025U, 2155905029U, 2155905033U, 2155905037U));

                var shuffleGcrxBemvByteVec = VectorCastToByte128(Vector128.Create(
                    2155905026U, 2155905030U, 2155905034U, 2155905038U));

                var shuffleGcrxBemvXVec = VectorCastToByte128(Vector128.Create(
                    2155905027U, 2155905031U, 2155905035U, 2155905039U));

                var rearrangeKsVec = Vector128.AsByte(Vector128.Create(
                    0, 4, 8, 12,
                    1, 5, 9, 13,
                    2, 6, 10, 14,
                    3, 7, 11, 15));

                // Same 255 * 65537 numerator as the AVX2 branch.
                var rgbxVec255 = Vector128.Create(16711935f);

                do
                {
                    var outPixelVec = Vector128.Load<byte>(pCurr);
                    var alphaIntVec = VectorCastToInt32128(Ssse3.Shuffle(outPixelVec, shuffleGcrxBemvXVec));
                    var rcpAlphaIntVec128 = Sse2.ConvertToVector128Int32WithTruncation(Sse.Divide(rgbxVec255, Sse2.ConvertToVector128Single(alphaIntVec)));
                    var rcpAlphaIntVec = Sse2.AndNot(Sse2.CompareEqual(alphaIntVec, Vector128<int>.Zero), rcpAlphaIntVec128);

                    var rByteCoefInt3Vec = VectorCastToInt32128(Ssse3.Shuffle(outPixelVec, shuffleGcrxBemvByteVec));
                    var gByteCoefInt2Vec = VectorCastToInt32128(Ssse3.Shuffle(outPixelVec, shuffleGcrxBemvVec));
                    var bByteCoefInt1Vec = VectorCastToInt32128(Sse2.And(outPixelVec, oneVec));
                    bByteCoefInt1Vec = Sse41.MultiplyLow(bByteCoefInt1Vec, rcpAlphaIntVec);
                    gByteCoefInt2Vec = Sse41.MultiplyLow(gByteCoefInt2Vec, rcpAlphaIntVec);
                    rByteCoefInt3Vec = Sse41.MultiplyLow(rByteCoefInt3Vec, rcpAlphaIntVec);
                    bByteCoefInt1Vec = Sse2.ShiftRightLogical(bByteCoefInt1Vec, 16);
                    gByteCoefInt2Vec = Sse2.ShiftRightLogical(gByteCoefInt2Vec, 16);
                    rByteCoefInt3Vec = Sse2.ShiftRightLogical(rByteCoefInt3Vec, 16);
                    var gcVec16 = Sse2.PackSignedSaturate(bByteCoefInt1Vec, gByteCoefInt2Vec);
                    var bxVec16 = Sse2.PackSignedSaturate(rByteCoefInt3Vec, alphaIntVec);
                    var bgrxVec = Sse2.PackUnsignedSaturate(gcVec16, bxVec16);
                    bgrxVec = Ssse3.Shuffle(bgrxVec, rearrangeKsVec);
                    Sse2.Store(pCurr, bgrxVec);

                    pCurr += Vector128<byte>.Count;
                    remainingLength -= Vector128<uint>.Count;
                }
                while (remainingLength >= 4);
            }

            // The last zero to three pixels, or all of them without SSE4.1, go through FastUnscale
            // with the table passed in.
            while (remainingLength > 0)
            {
                var a = pCurr[3];
                var b = ByteUtil.FastUnscale(ref unscaleLookup, pCurr[0], a);
                var g = ByteUtil.FastUnscale(ref unscaleLookup, pCurr[1], a);
                var r = ByteUtil.FastUnscale(ref unscaleLookup, pCurr[2], a);

                *pCurr = unchecked(b);
                pCurr[1] = unchecked(g);
                pCurr[2] = unchecked(r);
                // [3] doesn't need to be converted

                pCurr += sizeof(ColorBgra32);
                --remainingLength;
            }

#pragma warning restore format
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertBgra32ToRgba32(RegionPtr<ColorRgba32> dst, RegionPtr<ColorBgra32> src)
        {
            // Both regions are viewed as raw 32-bit words and handed to Operators.Xyzw32ToZyxw32;
            // the RGBA-to-BGRA method below makes the identical call for the other direction.
            Operators.Xyzw32ToZyxw32.Invoke(dst.Cast<uint>(), src.Cast<uint>());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertRgba32ToBgra32(RegionPtr<ColorBgra32> dst, RegionPtr<ColorRgba32> src)
        {
            Operators.Xyzw32ToZyxw32.Invoke(dst.Cast<uint>(), src.Cast<uint>());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ConvertXyzw32ToZyxw32(RegionPtr<uint> dst, RegionPtr<uint> src)
        {
            Operators.Xyzw32ToZyxw32.Invoke(dst, src);
        }

        /// <summary>
        /// Examines the pixels in the given region and corrects the alpha values if they are determined to be lying.
        /// </summary>
        /// <param name="region">The region to fix.</param>
        internal static void DetectAndFixDishonestAlpha(RegionPtr<ColorBgra32> region)
        {
            // Are all of the pixels at 100% alpha? If so, then we have nothing to do.
            bool isOpaque = true;
            // isUnprimed stays true only while every pixel has A at least as large as each of B, G
            // and R, a property that premultiplied data always has because c * A / 255 never
            // exceeds A.
            bool isUnprimed = true;

            foreach (var row in region.Rows)
            {
                foreach (ref ColorBgra32 pixel in row)
                {
                    if (pixel.A != byte.MaxValue)
                    {
                        isOpaque = false;
                    }

                    if (pixel.A < pixel.B || pixel.A < pixel.G || pixel.A < pixel.R)
                    {
                        isUnprimed = false;
                    }

                    // Once both flags are false neither can change again, so scanning stops; the
                    // outer loop repeats the test because break only leaves the inner loop.
                    if (!isOpaque && !isUnprimed)
                    {
                        break;
                    }
                }

                if (!isOpaque && !isUnprimed)
                {
                    break;
                }
            }

            // Every alpha is 255, which also holds for an empty region, so there is nothing to
            // change.
            if (isOpaque)
            {
                return;
            }

            // Some alpha is below 255 and no color exceeds its alpha, so the data is read as
            // premultiplied and converted to straight alpha. Otherwise some color exceeds its
            // alpha, the alpha values cannot be meant as given, and every pixel's alpha is set to
            // 255. Example: a single pixel with B = 10 and A = 0 sends the region to the second
            // branch.
            if (isUnprimed)
            {
                ConvertPbgra32ToBgra32(region);
            }
            else
            {
                Operators.SetChannel.Invoke(region.Cast<uint>(), region.Cast<uint>(), ChannelIndex.W, byte.MaxValue);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ExtractChannel(RegionPtr<byte> dst, RegionPtr<ColorBgra32> src, int channel)
        {
            // All four layouts share one 32-bit kernel; channel is a byte position within the
            // word, so the same number selects different colors for BGRA and RGBA data.
            ExtractChannelXyzw32(dst, src.Cast<uint>(), channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ExtractChannel(RegionPtr<byte> dst, RegionPtr<ColorPbgra32> src, int channel)
        {
            ExtractChannelXyzw32(dst, src.Cast<uint>(), channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ExtractChannel(RegionPtr<byte> dst, RegionPtr<ColorRgba32> src, int channel)
        {
            ExtractChannelXyzw32(dst, src.Cast<uint>(), channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ExtractChannel(RegionPtr<byte> dst, RegionPtr<ColorPrgba32> src, int channel)
        {
            ExtractChannelXyzw32(dst, src.Cast<uint>(), channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void ExtractChannelXyzw32(RegionPtr<byte> dst, RegionPtr<uint> src, int channel)
        {
            // Sizes must match before any pointer work starts.
            RegionPtr.VerifyEqualSizes(dst, src);

            // The unsigned cast turns negative values into huge ones, so a single test rejects
            // anything outside 0 to 3.
            if ((uint)channel >= 4)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            if (dst.IsContiguous && src.IsContiguous)
            {
                // Contiguous regions are handled in one call over dst.Count pixels.
                ExtractChannelXyzw32Impl(dst.Ptr, src.Ptr, dst.Count, channel);
            }
            else
            {
                var rowEnumerator = RegionPtr.EnumerateRowsMultiple(dst, src);

                while (rowEnumerator.MoveNext())
                {
                    var dstRow = rowEnumerator.CurrentPtr1;
                    var srcRow = rowEnumerator.CurrentPtr2;
                    // Each row is dst.Width pixels; the row pointers come from the lockstep
                    // enumerator, so padding in either region is skipped.
                    ExtractChannelXyzw32Impl(dstRow, srcRow, dst.Width, channel);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ExtractChannelXyzw32(
            ExtentPtr<byte> dst,
            ExtentPtr<uint> src,
            int channel)
        {
            ExtentPtr.VerifyEqualLengths(dst, src);
            // Lengths are verified here; the pointer overload then checks the channel.
            ExtractChannelXyzw32(dst.Ptr, src.Ptr, dst.Length, channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void ExtractChannelXyzw32(byte* pDstScan0, uint* pSrcScan0, nint length, int channel)
        {
            // Checked again because this pointer entry point can be called directly.
            if ((uint)channel >= 4)
            {
                ExceptionUtil.ThrowArgumentOutOfRangeException();
            }

            ExtractChannelXyzw32Impl(pDstScan0, pSrcScan0, length, channel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static unsafe void ExtractChannelXyzw32Impl(byte* pDstScan0, uint* pSrcScan0, nint length, int channel)
        {
            // Packs the low byte of each of the eight lanes into a ulong ordered so that lane 0
            // lands at the lowest address when stored, on either byte order. After the mask and
            // shift each lane holds at most 255, so the OR-ed bytes never overlap.
            static ulong VectorToUInt64(Vector256<uint> result)
            {
                return BitConverter.IsLittleEndian
                    ? ((ulong)result[7] << 56 |
                       (ulong)result[6] << 48 |
                       (ulong)result[5] << 40 |
                       (ulong)result[4] << 32 |
                       (ulong)result[3] << 24 |
                       (ulong)result[2] << 16 |
                       (ulong)result[1] << 8 |
                       (ulong)result[0] << 0)
                    : ((ulong)result[0] << 56 |
                       (ulong)result[1] << 48 |
                       (ulong)result[2] << 40 |
                       (ulong)result[3] << 32 |
                       (ulong)result[4] << 24 |
                       (ulong)result[5] << 16 |
                       (ulong)result[6] << 8 |
                       (ulong)result[7] << 0);
            }

            // Four-lane version of the same packing, producing a uint.
            static uint VectorToUInt32(Vector128<uint> result)
            {
                return BitConverter.IsLittleEndian
                    ? (result[3] << 24 |
                       result[2] << 16 |
                       result[1] << 8 |
                       result[0] << 0)
                    : (result[0] << 24 |
                       result[1] << 16 |
                       result[2] << 8 |
                       result[3] << 0);
            }

            var pCurrDst = pDstScan0;
            var pCurrSrc = pSrcScan0;
            // Example for channel 2: shiftCount is 16 and the mask is 0x00FF0000, so the word
            // 0x80FF4020 yields 0xFF.
            int shiftCount = channel * 8;
            var channelMask = (uint)byte.MaxValue << shiftCount;

#pragma warning disable format
            // Vector256 handles 32 words per pass and then 8; the Vector128 block handles what
            // remains in 16s and 4s, and the scalar code takes pairs and then a single word.
            if (Vector256.IsHardwareAccelerated && length >= Vector256<uint>.Count)
            {
                var channelMaskVec = Vector256.Create(channelMask);

                for (; length >= Vector256<uint>.Count * 4; length -= Vector256<uint>.Count * 4)
                {
                    var srcVec0 = Vector256.Load(pCurrSrc);
                    var srcVec1 = Vector256.Load(pCurrSrc + Vector256<uint>.Count);
                    var srcVec2 = Vector256.Load(pCurrSrc + Vector256<uint>.Count * 2);
                    var srcVec3 = Vector256.Load(pCurrSrc + Vector256<uint>.Count * 3);
                    var channelVec0 = srcVec0 & channelMaskVec;
                    var channelVec1 = srcVec1 & channelMaskVec;
                    var channelVec2 = srcVec2 & channelMaskVec;
                    var channelVec3 = srcVec3 & channelMaskVec;
                    // After masking, the logical shift leaves the channel as a value from 0 to 255
                    // in each lane.
                    var resultVec0 = Vector256.ShiftRightLogical(channelVec0, shiftCount);
                    var resultVec1 = Vector256.ShiftRightLogical(channelVec1, shiftCount);
                    var resultVec2 = Vector256.ShiftRightLogical(channelVec2, shiftCount);
                    var resultVec3 = Vector256.ShiftRightLogical(channelVec3, shiftCount);

                    // Each 8-lane result becomes eight output bytes written with one unaligned
                    // 64-bit store.
                    Unsafe.As<byte, ulong>(ref *pCurrDst) = VectorToUInt64(resultVec0);
                    Unsafe.As<byte, ulong>(ref *(pCurrDst + Vector256<uint>.Count)) = VectorToUInt64(resultVec1);
                    Unsafe.As<byte, ulong>(ref *(pCurrDst + Vector256<uint>.Count * 2)) = VectorToUInt64(resultVec2);
                    Unsafe.As<byte, ulong>(ref *(pCurrDst + Vector256<uint>.Count * 3)) = VectorToUInt64(resultVec3);

                    pCurrSrc += Vector256<uint>.Count * 4;
                    pCurrDst += Vector256<uint>.Count * 4;
                }

                for (; length >= Vector256<uint>.Count; length -= Vector256<uint>.Count)
                {
                    var srcVec = Vector256.Load(pCurrSrc);
                    var channelVec = srcVec & channelMaskVec;
                    var resultVec = Vector256.ShiftRightLogical(channelVec, shiftCount);

                    Unsafe.As<byte, ulong>(ref *pCurrDst) = VectorToUInt64(resultVec);

                    pCurrSrc += Vector256<uint>.Count;
                    pCurrDst += Vector256<uint>.Count;
                }
            }

            if (Vector128.IsHardwareAccelerated && length >= Vector128<uint>.Count)
            {
                var channelMaskVec = Vector128.Create(channelMask);

                for (; length >= Vector128<uint>.Count * 4; length -= Vector128<uint>.Count * 4)
                {
                    var srcVec0 = Vector128.Load(pCurrSrc);
                    var srcVec1 = Vector128.Load(pCurrSrc + Vector128<uint>.Count);
                    var srcVec2 = Vector128.Load(pCurrSrc + Vector128<uint>.Count * 2);
                    var srcVec3 = Vector128.Load(pCurrSrc + Vector128<uint>.Count * 3);
                    var channelVec0 = srcVec0 & channelMaskVec;
                    var channelVec1 = srcVec1 & channelMaskVec;
                    var channelVec2 = srcVec2 & channelMaskVec;
                    var channelVec3 = srcVec3 & channelMaskVec;
                    var resultVec0 = Vector128.ShiftRightLogical(channelVec0, shiftCount);
                    var resultVec1 = Vector128.ShiftRightLogical(channelVec1, shiftCount);
                    var resultVec2 = Vector128.ShiftRightLogical(channelVec2, shiftCount);
                    var resultVec3 = Vector128.ShiftRightLogical(channelVec3, shiftCount);

                    // Each 4-lane result becomes four output bytes written with one 32-bit store.
                    Unsafe.As<byte, uint>(ref *pCurrDst) = VectorToUInt32(resultVec0);
                    Unsafe.As<byte, uint>(ref *(pCurrDst + Vector128<uint>.Count)) = VectorToUInt32(resultVec1);
                    Unsafe.As<byte, uint>(ref *(pCurrDst + Vector128<uint>.Count * 2)) = VectorToUInt32(resultVec2);
                    Unsafe.As<byte, uint>(ref *(pCurrDst + Vector128<uint>.Count * 3)) = VectorToUInt32(resultVec3);

                    pCurrDst += Vector128<uint>.Count * 4;
                    pCurrSrc += Vector128<uint>.Count * 4;
                }

                for (; length >= Vector128<uint>.Count; length -= Vector128<uint>.Count)
                {
                    var srcVec = Vector128.Load(pCurrSrc);
                    var channelVec = srcVec & channelMaskVec;
                    var resultVec = Vector128.ShiftRightLogical(channelVec, shiftCount);

                    Unsafe.As<byte, uint>(ref *pCurrDst) = VectorToUInt32(resultVec);

                    pCurrSrc += Vector128<uint>.Count;
                    pCurrDst += Vector128<uint>.Count;
                }
            }

            if (length >= 2)
            {
                // Pair step: two source words are read as one ulong with the first word in the low
                // half, as on little-endian memory. The first word's channel sits at bit
                // shiftCount and the second's at bit 32 + shiftCount.
                int shiftCountB = 24 + shiftCount;
                var fullMask = channelMask | ((ulong)channelMask << 32);

                do
                {
                    var sources = Unsafe.As<uint, ulong>(ref *pCurrSrc) & fullMask;
                    // Shifting by 24 + shiftCount moves the second channel to bits 8-15 and drops
                    // the first; bot keeps the first channel in bits 0-7, and the uint cast drops
                    // the second. Example for channel 0: words 0x11223344 and 0x55667788 give top
                    // 0x8800 and bot 0x44, stored as the bytes 0x44 and 0x88.
                    var top = (uint)(sources >> shiftCountB);
                    var bot = (uint)(sources >> shiftCount);
                    Unsafe.As<byte, ushort>(ref *pCurrDst) = unchecked((ushort)(top | bot));

                    pCurrDst += 2;
                    pCurrSrc += 2;
                    length -= 2;
                }
                while (length >= 2);
            }

#pragma warning restore format

            // At most one word is left after the pair loop.
            while (length > 0)
            {
                var src = *pCurrSrc;
                *pCurrDst = unchecked((byte)((src & channelMask) >> shiftCount));

                ++pCurrDst;
                ++pCurrSrc;
                --length;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void MultiplyAlpha8ByAlpha8(RegionPtr<ColorAlpha8> region, RegionPtr<ColorAlpha8> mask)
        {
            // Sizes must match; the pointer overload below trusts that both regions have the same
            // size.
            RegionPtr.VerifyEqualSizes(region, mask);
            MultiplyAlpha8ByAlpha8(region.Ptr, region.Size, region.Stride, mask.Ptr, mask.Stride);
        }

        internal static unsafe void MultiplyAlpha8ByAlpha8(
            [DisallowNull] ColorAlpha8* pTargetScan0,
            SizeInt32 size,
            int targetStride,
            [DisallowNull] ColorAlpha8* pMaskScan0,
            int maskStride)
        {
            // ColorAlpha8 is one byte, so a stride equal to the width means no padding; both
            // strides must also match for a single flat FastScale over width * height bytes.
            if (targetStride == size.width && targetStride == maskStride)
            {
                nint length = size.width * (nint)size.height;
                ByteUtil.FastScale((byte*)pTargetScan0, (byte*)pMaskScan0, length);
            }
            else
            {
                byte* pTargetRow = (byte*)pTargetScan0;
                byte* pMaskRow = (byte*)pMaskScan0;

                for (int y = 0; y < size.height; ++y)
                {
                    // Each row's bytes are scaled by the matching mask row, then both pointers
                    // advance by their own stride.
                    ByteUtil.FastScale(pTargetRow, pMaskRow, size.width);
                    pTargetRow = UnsafePtr.AddByteOffset(pTargetRow, targetStride);
                    pMaskRow = UnsafePtr.AddByteOffset(pMaskRow, maskStride);
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void MultiplyAlpha8ByConst(
            RegionPtr<ColorAlpha8> region,
            byte alpha)
        {
            MultiplyAlpha8ByConst(region.Ptr, region.Size, region.Stride, alpha);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void MultiplyAlpha8ByConst(
            [DisallowNull] ColorAlpha8* pScan0,
            SizeInt32 size,
            int stride,
            byte alpha)
        {
            // 255 leaves every value as it is, so nothing is written; 0 goes to Clear; any other
            // value scales each byte with FastScaleByConst.
            if (alpha != byte.MaxValue)
            {
                if (alpha == 0)
                {
                    PixelKernels.Clear(pScan0, size, stride);
                }
                else
                {
                    // One flat call when rows are packed, otherwise one call per row stepping by
                    // the stride.
                    if (stride == size.width)
                    {
                        ByteUtil.FastScaleByConst((byte*)pScan0, size.width * (nint)size.height, alpha);
                    }
                    else
                    {
                        byte* pTargetRow = (byte*)pScan0;

                        for (int y = 0; y < size.height; ++y)
                        {
                            ByteUtil.FastScaleByConst(pTargetRow, size.width, alpha);
                            pTargetRow = UnsafePtr.AddByteOffset(pTargetRow, stride);
                        }
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void MultiplyBgra32ByAlpha8(RegionPtr<ColorBgra32> target, RegionPtr<ColorAlpha8> mask)
        {
            RegionPtr.VerifyEqualSizes(target, mask);
            MultiplyBgra32ByAlpha8(target.Ptr, target.Size, target.Stride, mask.Ptr, mask.Stride);
        }

        internal static unsafe void MultiplyBgra32ByAlpha8(
            [DisallowNull] ColorBgra32* pScan0,
            SizeInt32 size,
            int stride,
            [DisallowNull] ColorAlpha8* pMaskScan0,
            int maskStride)
        {
            // Flat path only when neither buffer has padding: a target stride of width * 4 bytes
            // and a mask stride of width bytes; checked throws if either product overflows.
            if (stride == checked(size.width * sizeof(ColorBgra32)) &&
                maskStride == checked(size.width * sizeof(ColorAlpha8)))
            {
                long length = size.width * (long)size.height;
                MultiplyBgra32ByAlpha8Extent(pScan0, pMaskScan0, length);
            }
            else
            {
                // Otherwise each row of pixels is paired with its mask row, each pointer stepping
                // by its own stride.
                ColorBgra32* pDstRow = pScan0;
                ColorAlpha8* pMaskRow = pMaskScan0;

                for (int y = 0; y < size.height; ++y)
                {
                    MultiplyBgra32ByAlpha8Extent(pDstRow, pMaskRow, size.width);
                    pDstRow = UnsafePtr.AddByteOffset(pDstRow, stride);
                    pMaskRow = UnsafePtr.AddByteOffset(pMaskRow, maskStride);
                }
            }
        }

        // this multiplies color * alpha and puts the result into alpha
        internal static unsafe void MultiplyBgra32ByAlpha8Extent(
            [DisallowNull] ColorBgra32* pColor,
            [DisallowNull] ColorAlpha8* pMask,
            long length)
        {
#pragma warning disable IDE0055 // Fix formatting

            // Only the alpha byte of each pixel changes; B, G and R are kept. Alpha becomes the
            // rounded product A * m / 255, computed as t = A * m + 128 and then (t + (t >> 8)) >>
            // 8. The SSE2 loop takes 16 pixels per step, then groups of four and single pixels go
            // through ByteUtil.FastScale.
            if (Sse2.IsSupported)
            {
                // Selects the top byte of each 32-bit pixel, where alpha sits.
                var channelMask = Vector128.Create(0xFF000000u);
                var roundingValue = Vector128.Create((ushort)128);

                while (length >= 16)
                {
                    var maskVec = Sse2.LoadVector128((byte*)pMask);
                    // Unpacking with zero widens the 16 mask bytes into two vectors of eight
                    // 16-bit values, one for mask bytes 0-7 and one for bytes 8-15.
                    var maskVec0 = Vector128.AsUInt16(Sse2.UnpackLow(maskVec, Vector128<byte>.Zero));
                    var maskVec1 = Vector128.AsUInt16(Sse2.UnpackHigh(maskVec, Vector128<byte>.Zero));

                    var color0 = Sse2.LoadVector128((uint*)pColor);
                    var color1 = Sse2.LoadVector128((uint*)(pColor + 4));

                    // Shifting each pixel right by 24 leaves its alpha as a value from 0 to 255 in
                    // a 32-bit lane.
                    var color0Lo = Sse2.ShiftRightLogical(color0, 24);
                    var color1Lo = Sse2.ShiftRightLogical(color1, 24);
                    // As 16-bit lanes each pixel is alpha followed by 0; saturated packing to
                    // bytes keeps that pattern, and reading the bytes back as 16-bit lanes gives
                    // the alphas of pixels 0-7, lined up with maskVec0.
                    var color0Lo16 = Vector128.AsUInt16(Sse2.PackUnsignedSaturate(Vector128.AsInt16(color0Lo), Vector128.AsInt16(color1Lo)));

                    // Example A = 200, m = 128: t = 25728, t + (t >> 8) = 25828, and its high byte
                    // is 100, matching 200 * 128 / 255 = 100.4. The largest possible sum is 65407,
                    // so the 16-bit lanes never overflow.
                    var prod0 = Sse2.Add(Sse2.MultiplyLow(color0Lo16, maskVec0), roundingValue);
                    var prod1 = Sse2.Add(Sse2.ShiftRightLogical(prod0, 8), prod0);
                    // Unpacking with zero as the low half moves each 16-bit sum into the upper
                    // half of a 32-bit lane, so its high byte lands in the alpha byte; the low
                    // byte of the sum is discarded by the blend below.
                    var prod0Hi = Vector128.AsUInt32(Sse2.UnpackLow(Vector128<ushort>.Zero, prod1));
                    var prod1Hi = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128<ushort>.Zero, prod1));

                    var color2 = Sse2.LoadVector128((uint*)(pColor + 8));
                    var color3 = Sse2.LoadVector128((uint*)(pColor + 12));

                    var color2Lo = Sse2.ShiftRightLogical(color2, 24);
                    var color3Lo = Sse2.ShiftRightLogical(color3, 24);
                    var color2Lo16 = Vector128.AsUInt16(Sse2.PackUnsignedSaturate(Vector128.AsInt16(color2Lo), Vector128.AsInt16(color3Lo)));

                    var prod2 = Sse2.Add(Sse2.MultiplyLow(color2Lo16, maskVec1), roundingValue);
                    var prod3 = Sse2.Add(Sse2.ShiftRightLogical(prod2, 8), prod2);
                    var prod2Hi = Vector128.AsUInt32(Sse2.UnpackLow(Vector128<ushort>.Zero, prod3));
                    var prod3Hi = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128<ushort>.Zero, prod3));

                    Vector128<uint> dst0, dst1, dst2, dst3;
                    // SSE4.1 blends by the top bit of each mask byte; without it the same merge is
                    // built from And, AndNot and Or.
                    if (Sse41.IsSupported)
                    {
                        dst0 = Sse41.BlendVariable(color0, prod0Hi, channelMask);
                        dst1 = Sse41.BlendVariable(color1, prod1Hi, channelMask);
                        dst2 = Sse41.BlendVariable(color2, prod2Hi, channelMask);
                        dst3 = Sse41.BlendVariable(color3, prod3Hi, channelMask);
                    }
                    else
                    {
                        var maskAlphaPart0 = Sse2.And(channelMask, prod0Hi);
                        var maskAlphaPart1 = Sse2.And(channelMask, prod1Hi);
                        var maskAlphaPart2 = Sse2.And(channelMask, prod2Hi);
                        var maskAlphaPart3 = Sse2.And(channelMask, prod3Hi);
                        var maskColorPart0 = Sse2.AndNot(channelMask, color0);
                        var maskColorPart1 = Sse2.AndNot(channelMask, color1);
                        var maskColorPart2 = Sse2.AndNot(channelMask, color2);
                        var maskColorPart3 = Sse2.AndNot(channelMask, color3);
                        dst0 = Sse2.Or(maskAlphaPart0, maskColorPart0);
                        dst1 = Sse2.Or(maskAlphaPart1, maskColorPart1);
                        dst2 = Sse2.Or(maskAlphaPart2, maskColorPart2);
                        dst3 = Sse2.Or(maskAlphaPart3, maskColorPart3);
                    }

                    Sse2.Store((uint*)pColor, dst0);
                    Sse2.Store(((uint*)pColor) + 4, dst1);
                    Sse2.Store(((uint*)pColor) + 8, dst2);
                    Sse2.Store(((uint*)pColor) + 12, dst3);

                    length -= 16;
                    pColor += 16;
                    pMask += 16;
                }
            }

            while (length >= 4)
            {
                // Four mask bytes are read as one ColorBgra32, so its B, G, R and A fields serve
                // as the masks for pixels 0, 1, 2 and 3 in memory order.
                var m0 = *(ColorBgra32*)pMask; // we read 4 mask pixels at a time

                pColor[0].A = ByteUtil.FastScale(pColor[0].A, m0.B);
                pColor[1].A = ByteUtil.FastScale(pColor[1].A, m0.G);
                pColor[2].A = ByteUtil.FastScale(pColor[2].A, m0.R);
                pColor[3].A = ByteUtil.FastScale(pColor[3].A, m0.A);

                pColor += 4;
                pMask += 4;
                length -= 4;
            }

            // Handles the last zero to three pixels one at a time.
            while (length > 0)
            {
                pColor->A = ByteUtil.FastScale(pColor->A, pMask->A);

                ++pColor;
                ++pMask;
                --length;
            }

#pragma warning restore IDE0055 // Fix formatting
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe void MultiplyBgra32ByConstAlpha8(RegionPtr<ColorBgra32> region, byte alpha)
        {
            MultiplyBgra32ByConstAlpha8(region.Ptr, region.Size, region.Stride, alpha);
        }

        internal static unsafe void MultiplyBgra32ByConstAlpha8(
            [DisallowNull] ColorBgra32* pScan0,
            SizeInt32 size,
            int stride,
            byte alpha)
        {
            // One flat call when the stride equals width * 4 bytes, otherwise one call per row;
            // checked throws on overflow.
            if (stride == checked(size.width * sizeof(ColorBgra32)))
            {
                long length = size.width * (long)size.height;
                MultiplyBgra32ByConstAlpha8Extent(pScan0, alpha, length);
            }
            else
            {
                ColorBgra32* pRow = pScan0;

                for (int y = 0; y < size.height; ++y)
                {
                    MultiplyBgra32ByConstAlpha8Extent(pRow, alpha, size.width);
                    pRow = UnsafePtr.AddByteOffset(pRow, stride);
                }
            }
        }

        /// <summary>
        /// Same arithmetic as MultiplyBgra32ByAlpha8Extent, with one constant in place of the mask;
        /// there is no shortcut for 255 or 0, so every alpha byte is rewritten.
        /// </summary>
        internal static unsafe void MultiplyBgra32ByConstAlpha8Extent(
            [DisallowNull] ColorBgra32* pColor,
            byte alpha,
            long length)
        {
#pragma warning disable IDE0055 // Fix formatting

            if (Sse2.IsSupported)
            {
                var channelMask = Vector128.Create(0xFF000000u);
                var roundingValue = Vector128.Create((ushort)128);
                // The constant broadcast to all eight 16-bit lanes.
                var scalarVec = Vector128.Create((ushort)alpha);

                while (length >= 16)
                {
                    var color0 = Vector128.AsUInt32(Sse2.LoadVector128((uint*)(pColor)));
                    var color1 = Vector128.AsUInt32(Sse2.LoadVector128((uint*)(pColor + 4)));

                    var colorLo = Sse2.ShiftRightLogical(color0, 24);
                    var color1Lo = Sse2.ShiftRightLogical(color1, 24);
                    var color0Lo16 = Vector128.AsUInt16(Sse2.PackUnsignedSaturate(Vector128.AsInt16(colorLo), Vector128.AsInt16(color1Lo)));

                    var prod0 = Sse2.Add(Sse2.MultiplyLow(color0Lo16, scalarVec), roundingValue);
                    var prod1 = Sse2.Add(Sse2.ShiftRightLogical(prod0, 8), prod0);
                    var prod0Hi = Vector128.AsUInt32(Sse2.UnpackLow(Vector128<ushort>.Zero, prod1));
                    var prod1Hi = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128<ushort>.Zero, prod1));

                    var color2 = Vector128.AsUInt32(Sse2.LoadVector128((uint*)((pColor) + 8)));
                    var color3 = Vector128.AsUInt32(Sse2.LoadVector128((uint*)((pColor) + 12)));

                    var color2Lo = Sse2.ShiftRightLogical(color2, 24);
                    var color3Lo = Sse2.ShiftRightLogical(color3, 24);
                    var color2Lo16 = Vector128.AsUInt16(Sse2.PackUnsignedSaturate(Vector128.AsInt16(color2Lo), Vector128.AsInt16(color3Lo)));

                    var prod2 = Sse2.Add(Sse2.MultiplyLow(color2Lo16, scalarVec), roundingValue);
                    var prod3 = Sse2.Add(Sse2.ShiftRightLogical(prod2, 8), prod2);
                    var prod2Hi = Vector128.AsUInt32(Sse2.UnpackLow(Vector128<ushort>.Zero, prod3));
                    var prod3Hi = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128<ushort>.Zero, prod3));

                    Vector128<uint> dst0, dst1, dst2, dst3;
                    if (Sse41.IsSupported)
                    {
                        dst0 = Sse41.BlendVariable(color0, prod0Hi, channelMask);
                        dst1 = Sse41.BlendVariable(color1, prod1Hi, channelMask);
                        dst2 = Sse41.BlendVariable(color2, prod2Hi, channelMask);
                        dst3 = Sse41.BlendVariable(color3, prod3Hi, channelMask);
                    }
                    else
                    {
                        var maskAlphaPart0 = Sse2.And(channelMask, prod0Hi);
                        var maskAlphaPart1 = Sse2.And(channelMask, prod1Hi);
                        var maskAlphaPart2 = Sse2.And(channelMask, prod2Hi);
                        var maskAlphaPart3 = Sse2.And(channelMask, prod3Hi);
                        var maskColorPart0 = Sse2.AndNot(channelMask, color0);
                        var maskColorPart1 = Sse2.AndNot(channelMask, color1);
                        var maskColorPart2 = Sse2.AndNot(channelMask, color2);
                        var maskColorPart3 = Sse2.AndNot(channelMask, color3);
                        dst0 = Sse2.Or(maskAlphaPart0, maskColorPart0);
                        dst1 = Sse2.Or(maskAlphaPart1, maskColorPart1);
                        dst2 = Sse2.Or(maskAlphaPart2, maskColorPart2);
                        dst3 = Sse2.Or(maskAlphaPart3, maskColorPart3);
                    }

                    Sse2.Store((uint*)pColor, dst0);
                    Sse2.Store(((uint*)pColor) + 4, dst1);
                    Sse2.Store(((uint*)pColor) + 8, dst2);
                    Sse2.Store(((uint*)pColor) + 12, dst3);
                    length -= 16;
                    pColor += 16;
                }

                // Four-pixel step: packing with zero leaves the four alphas in the first four
                // 16-bit lanes, and only those are unpacked into pixels, so the zero upper lanes
                // are never stored.
                while (length >= 4)
                {
                    var color = Sse2.LoadVector128((uint*)pColor);
                    var colorIn1 = Sse2.PackUnsignedSaturate(Vector128.AsInt16(Sse2.ShiftRightLogical(color, 24)), Vector128<short>.Zero);
                    var prod0 = Sse2.Add(Sse2.MultiplyLow(Vector128.AsUInt16(colorIn1), scalarVec), roundingValue);
                    var prod1 = Sse2.Add(Sse2.ShiftRightLogical(prod0, 8), prod0);
                    var prod0Hi = Vector128.AsUInt32(Sse2.UnpackLow(Vector128<ushort>.Zero, prod1));

                    Vector128<uint> dst0;
                    if (Sse41.IsSupported)
                    {
                        dst0 = Sse41.BlendVariable(color, prod0Hi, channelMask);
                    }
                    else
                    {
                        var maskAlphaPart = Sse2.And(channelMask, prod0Hi);
                        var maskColorPart = Sse2.AndNot(channelMask, color);
                        dst0 = Sse2.Or(maskAlphaPart, maskColorPart);
                    }

                    Sse2.Store((uint*)pColor, dst0);
                    pColor += 4;
                    length -= 4;
                }
            }
            else
            {
                // Without SSE2, four pixels per step through FastScale; the loop below takes what
                // remains.
                while (length >= 4)
                {
                    pColor[0].A = ByteUtil.FastScale(pColor[0].A, alpha);
                    pColor[1].A = ByteUtil.FastScale(pColor[1].A, alpha);
                    pColor[2].A = ByteUtil.FastScale(pColor[2].A, alpha);
                    pColor[3].A = ByteUtil.FastScale(pColor[3].A, alpha);

                    pColor += 4;
                    length -= 4;
                }
            }

            // The last zero to three pixels, for either branch.
            while (length > 0)
            {
                pColor->A = ByteUtil.FastScale(pColor->A, alpha);

                ++pColor;
                --length;
            }

#pragma warning restore IDE0055 // Fix formatting
        }

        /// <summary>
        /// Fills the destination buffer with data from the source buffers, however the blending mode
        /// is used as if the destination buffer is the destination.
        /// </summary>
        /// <param name="dstSrc1">The destination and 1st source buffer.</param>
        /// <param name="src2">The second source buffer.</param>
        /// <param name="src2A">The alpha channel for the second source buffer.</param>
        public static void Overwrite(
            RegionPtr<ColorBgra32> dstSrc1,
            RegionPtr<ColorBgra32> src2,
            RegionPtr<ColorAlpha8> src2A)
        {
            // ColorAlpha8 is reinterpreted as bytes so the shared byte-mask overload does the
            // work.
            Overwrite(dstSrc1, src2, src2A.Cast<byte>());
        }

        internal static void Overwrite(
            RegionPtr<ColorBgra32> dstSrc1,
            RegionPtr<ColorBgra32> src2,
            RegionPtr<byte> src2A)
        {
            var size = dstSrc1.Size;

            // All three sizes must match, otherwise an ArgumentException is thrown.
            if (size != src2.Size || size != src2A.Size)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            // There is no contiguous shortcut here: every row goes through OverwriteImpl with
            // size.Width pixels.
            var rowEnumerator = RegionPtr.EnumerateRowsMultiple(dstSrc1, src2, src2A);

            while (rowEnumerator.MoveNext())
            {
                var dstSrc1RowExtent = (ExtentPtr<ColorBgra32>)rowEnumerator.Current1;
                var src2RowExtent = (ExtentPtr<ColorBgra32>)rowEnumerator.Current2;
                var src2ARowExtent = (ExtentPtr<byte>)rowEnumerator.Current3;

                OverwriteImpl(dstSrc1RowExtent, src2RowExtent, src2ARowExtent, size.Width);
            }
        }

        // this does dst = src2 @ src2A
        internal static void Overwrite(
            ExtentPtr<ColorBgra32> dstSrc1,
            ExtentPtr<ColorBgra32> src2,
            ExtentPtr<byte> src2A)
        {
            nint length = dstSrc1.Length;

            // All three extents must have the same length, otherwise an ArgumentException is
            // thrown.
            if (length != src2.Length || src2.Length != src2A.Length)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            OverwriteImpl(dstSrc1, src2, src2A, length);
        }

        /// <summary>
        /// For each pixel, a mask of 0 leaves dst as it is, 255 copies src2, and any other value
        /// stores ColorBgra32.Blend(dst, src2, alpha).
        /// </summary>
        private static unsafe void OverwriteImpl(
            ExtentPtr<ColorBgra32> dstSrc1,
            ExtentPtr<ColorBgra32> src2,
            ExtentPtr<byte> src2A,
            nint length)
        {
            var pDst = dstSrc1.Ptr;
            var pSrc2 = src2.Ptr;
            var pMask = src2A.Ptr;

#pragma warning disable IDE0054 // Use compound assignment

            // Leading zero-mask pixels are skipped by index first, since the main loop would leave
            // them unchanged anyway. Example: mask 0, 0, 128 gives startCount 2 and one pixel left
            // to process.
            nint startCount = 0;
            while (length - startCount > 0 && *(pMask + startCount) == 0)
            {
                ++startCount;
            }

            length -= startCount;
            pDst += startCount;
            pSrc2 += startCount;
            pMask += startCount;

            while (length > 0)
            {
                var alpha = *pMask;

                if (alpha != 0)
                {
                    if (alpha== 255)
                    {
                        *pDst = *pSrc2;
                    }
                    else
                    {
                        *pDst = ColorBgra32.Blend(*pDst, *pSrc2, alpha);
                    }
                }

                --length;
                ++pDst;
                ++pSrc2;
                ++pMask;
            }

#pragma warning restore IDE0054 // Use compound assignment
        }

        /// <summary>
        /// Puts the src channel data into the specified channel of dstSrc.
        /// </summary>
        /// <param name="target">The destination.</param>
        /// <param name="source">The source.</param>
        /// <param name="channel">The channel of dst that source belongs in.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ReplaceChannel(
            RegionPtr<ColorBgra32> target,
            RegionPtr<byte> source,
            int channel)
        {
            // target serves as both destination and source, so the channel update happens in
            // place; the int channel is cast straight to ChannelIndex.
            Operators.SetChannel.Invoke(target.Cast<uint>(), target.Cast<uint>(), (ChannelIndex)channel, source);
        }

        /// <summary>
        /// Sets the alpha channel of each pixel to a constant value.
        /// </summary>
        /// <param name="region">The surface to operate on.</param>
        /// <param name="alpha">The alpha channel to place into every pixel.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetAlphaChannel(RegionPtr<ColorBgra32> region, ColorAlpha8 alpha)
        {
            // Same in-place SetChannel call that the dishonest-alpha check uses, with W as the
            // channel and alpha.A as the byte written.
            Operators.SetChannel.Invoke(region.Cast<uint>(), region.Cast<uint>(), ChannelIndex.W, alpha.A);
        }

        /// <summary>
        /// First use src1A to blend the contents of src1. Then use that result and blend it with src2 using
        /// src2A.
        /// </summary>
        /// <param name="src1">The first source/destination buffer.</param>
        /// <param name="dstSrc2">The second source/destination buffer.</param>
        /// <param name="src2A">The alpha buffer for the second source buffer.</param>
        public static void Underwrite(
            RegionPtr<ColorBgra32> src1,
            RegionPtr<ColorBgra32> dstSrc2,
            RegionPtr<ColorAlpha8> src2A)
        {
            // ColorAlpha8 is reinterpreted as bytes so the shared byte-mask overload does the
            // work.
            Underwrite(src1, dstSrc2, src2A.Cast<byte>());
        }

        internal static void Underwrite(
            RegionPtr<ColorBgra32> src1,
            RegionPtr<ColorBgra32> dstSrc2,
            RegionPtr<byte> src2A)
        {
            var size = src1.Size;

            // All three sizes must match, otherwise an ArgumentException is thrown.
            if (size != dstSrc2.Size || size != src2A.Size)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            var rowEnumerator = RegionPtr.EnumerateRowsMultiple(src1, dstSrc2, src2A);

            while (rowEnumerator.MoveNext())
            {
                var src1RowExtent = (ExtentPtr<ColorBgra32>)rowEnumerator.Current1;
                var dstSrc2RowExtent = (ExtentPtr<ColorBgra32>)rowEnumerator.Current2;
                var src2ARowExtent = (ExtentPtr<byte>)rowEnumerator.Current3;

                // Every row goes through UnderwriteImpl with size.Width pixels; there is no
                // contiguous shortcut.
                UnderwriteImpl(src1RowExtent, dstSrc2RowExtent, src2ARowExtent, size.Width);
            }
        }

        internal static void Underwrite(
            ExtentPtr<ColorBgra32> src1,
            ExtentPtr<ColorBgra32> dstSrc2,
            ExtentPtr<byte> src2A)
        {
            nint length = src1.Length;

            // All three extents must have the same length, otherwise an ArgumentException is
            // thrown.
            if (length != dstSrc2.Length || length != src2A.Length)
            {
                ExceptionUtil.ThrowArgumentException();
            }

            UnderwriteImpl(src1, dstSrc2, src2A, length);
        }

        /// <summary>
        /// Mirror of OverwriteImpl with the roles swapped: a mask of 255 keeps dstSrc2, 0 copies
        /// src1, and any other value stores ColorBgra32.Blend(src1, dst, alpha).
        /// </summary>
        private static unsafe void UnderwriteImpl(
            ExtentPtr<ColorBgra32> src1,
            ExtentPtr<ColorBgra32> dstSrc2,
            ExtentPtr<byte> src2A,
            nint length)
        {
            var pSrc1 = src1.Ptr;
            var pDst = dstSrc2.Ptr;
            var pMask = src2A.Ptr;

            // Leading 255 entries are skipped by index, since they leave dstSrc2 unchanged.
            int startCount = 0;
            while (length - startCount > 0 && *(pMask + startCount) == byte.MaxValue)
            {
                ++startCount;
            }

            length -= startCount;
            pSrc1 += startCount;
            pDst += startCount;
            pMask += startCount;

            while (length > 0)
            {
                var alpha = *pMask;

                if (alpha != byte.MaxValue)
                {
                    if (alpha == 0)
                    {
                        *pDst = *pSrc1;
                    }
                    else
                    {
                        *pDst = ColorBgra32.Blend(*pSrc1, *pDst, alpha);
                    }
                }

                --length;
                ++pSrc1;
                ++pDst;
                ++pMask;
            }
        }
    }
}
