/*
 * Shrinks an 8-bit alpha renderer by a factor of 4 in each direction, so each output pixel is the
 * rounded mean of a 4x4 block of source pixels. OnRender maps the requested output rectangle to a
 * source rectangle four times larger, asks the source for a mask summary when it offers one, and
 * then clears, fills, or renders the source and filters it. RenderImpl walks four source rows at
 * once, using an AVX2 loop for 8 output pixels at a time, then an SSSE3 loop for 4, then a scalar
 * loop for whatever is left in the row.
 */
using System;
using System.Numerics;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Rendering;

/// <summary>
/// Reduces the content of a given renderer by 4x4 (width x height)
/// using a box filter.
/// </summary>
/// <remarks>
/// The source must have width and height values that are multiples of 4.
/// </remarks>
internal sealed class ResizeBoxFilterOneFourthAlpha8
    : Renderer<ColorAlpha8>
{
    /// <summary>
    /// Renderer whose output is averaged; it is also tested for IMaskFromScansRenderer on each
    /// render.
    /// </summary>
    private readonly IRenderer<ColorAlpha8> source;

    /// <summary>
    /// The base size is set from Width / 4 and Height / 4 before the check below runs, so a
    /// non-multiple size throws only after that rounded-down size has been passed to the base.
    /// </summary>
    public ResizeBoxFilterOneFourthAlpha8(IRenderer<ColorAlpha8> source)
        : base(source.Width / 4, source.Height / 4)
    {
        this.source = source;

        int sourceWidth = source.Width;
        int sourceHeight = source.Height;

        // Masking with 3 keeps the low two bits, which are zero only for multiples of 4; for
        // example, 10 & 3 is 2 and throws, while 12 & 3 is 0.
        if ((sourceWidth & 0x3) != 0 || (sourceHeight & 0x03) != 0)
        {
            throw new ArgumentException("source must have a width and height that are multiples of 4");
        }
    }

    protected override void OnRender(RegionPtr<ColorAlpha8> dst, Point2Int32 renderOffset)
    {
        RectInt32 dstRoi = new RectInt32(renderOffset, dst.Size);
        // All four edges are scaled by 4. For example, an offset of (10, 5) with a 16x8
        // destination gives dstRoi 10..26 by 5..13 and srcRoi 40..104 by 20..52, which is 64x32
        // source pixels.
        RectInt32 srcRoi = RectInt32.FromEdges(dstRoi.Left * 4, dstRoi.Top * 4, dstRoi.Right * 4, dstRoi.Bottom * 4);

        (MaskFromScansAlphaMixture AlphaMixture, int ExcludedPixelCount )? maskInfo = null;

        // Sources that are not mask renderers leave maskInfo null and take the plain render path.
        IMaskFromScansRenderer? maskRenderer = source as IMaskFromScansRenderer;
        if (maskRenderer != null)
        {
            maskInfo = maskRenderer.PreRender(srcRoi);
        }

        // A null mixture means there was no PreRender result. Transparent and Opaque regions are
        // written directly without reading any source pixels, and every other known mixture goes
        // through the masked render.
        switch (maskInfo?.AlphaMixture)
        {
            case null:
                DefaultRenderAndFilter();
                break;

            case MaskFromScansAlphaMixture.Mixed:
            case MaskFromScansAlphaMixture.Excluded:
                RenderMasked(dst);
                break;

            case MaskFromScansAlphaMixture.Transparent:
                RenderEmpty(dst);
                break;

            case MaskFromScansAlphaMixture.Opaque:
                RenderOpaque(dst);
                break;

            default:
                // Any mixture value not handled above is treated as an internal error.
                throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(maskInfo.Value.AlphaMixture, nameof(maskInfo.Value.AlphaMixture)));
        }

        void DefaultRenderAndFilter()
        {
            // Render full input, without mask.
            using (RefHandle<ISurfaceRef<ColorAlpha8>> surface = source.UseTileOrToSurface(srcRoi))
            {
                // The surface covers srcRoi, so its width is four times dst's width, which
                // RenderImpl's pointer stepping relies on.
                RenderImpl(dst, surface.Ref.AsRegionPtr());
            }
        }

        void RenderMasked(RegionPtr<ColorAlpha8> dst)
        {
            using RegionPtrPoolTicket<ColorAlpha8> alloc = RegionPtrPool.Shared.Use(srcRoi.Size, AllocationOptions.ZeroFill);
            // The pooled buffer is zero-filled and sized to srcRoi, so any pixel the mask renderer
            // does not write stays transparent.
            RegionPtr<ColorAlpha8> srcNoMask = alloc.Region;
            // The mask renderer fills the buffer with the mixture and excluded count from
            // PreRender, offset to srcRoi's location.
            maskRenderer!.Render(maskInfo.Value.AlphaMixture, maskInfo.Value.ExcludedPixelCount, srcNoMask, srcRoi.Location);
            RenderImpl(dst, srcNoMask);
        }

        void RenderEmpty(RegionPtr<ColorAlpha8> dst)
        {
            dst.Clear();
        }

        void RenderOpaque(RegionPtr<ColorAlpha8> dst)
        {
            dst.Fill(ColorAlpha8.Opaque);
        }
    }

    /// <summary>
    /// Expects src to be exactly four times dst in both directions; each output byte is (sum of its
    /// 4x4 block + 8) &gt;&gt; 4.
    /// </summary>
    private static void RenderImpl(RegionPtr<ColorAlpha8> dst, RegionPtr<ColorAlpha8> src)
    {
        int dstStride = dst.Stride;
        int dstWidth = dst.Width;
        int dstHeight = dst.Height;

        // Each pixel is one byte, so this is the padding at the end of a destination row.
        int dstSkipDelta = dstStride - dstWidth;

        int srcStride = src.Stride;
        int srcWidth = src.Width;

        // After a row pass, the row pointers have moved forward by srcWidth. Adding the remaining
        // padding plus three more strides moves each pointer down four rows. For example, with
        // stride 100 and width 64, the delta is 36 + 300 = 336, so row0 goes from 64 to 400, the
        // start of row 4.
        int srcSkipDelta = srcStride - srcWidth + 3 * srcStride;

        unsafe
        {
            byte* dstPtr = (byte*)dst.Ptr;
            byte* srcPtr = (byte*)src.Ptr;

            // Four row pointers stay exactly one stride apart; each output row consumes one band
            // of four source rows.
            byte* srcRow0 = srcPtr;
            byte* srcRow1 = srcRow0 + srcStride;
            byte* srcRow2 = srcRow1 + srcStride;
            byte* srcRow3 = srcRow2 + srcStride;

            for (int y = 0; y < dstHeight; ++y)
            {
                int x = 0;

                if (Avx2.IsSupported)
                {
                    Vector128<ushort> eight_8 = Vector128.Create((ushort)8);

                    // Each pass needs 32 source bytes per row, so it runs only while 8 whole
                    // output pixels remain. The unaligned loads therefore stay inside the source
                    // row.
                    for (; x + 8 <= dstWidth; x += 8)
                    {
                        // 8 pixels at a time

                        // Load row0, 32 pixels
                        Vector256<byte> row0_32 = Avx2.LoadVector256(srcRow0);
                        // Load row1, 32 pixels
                        Vector256<byte> row1_32 = Avx2.LoadVector256(srcRow1);
                        // Load row2, 32 pixels
                        Vector256<byte> row2_32 = Avx2.LoadVector256(srcRow2);
                        // Load row3, 32 pixels
                        Vector256<byte> row3_32 = Avx2.LoadVector256(srcRow3);

                        // Widen row{n}_32 into 16-bit components
                        (Vector256<ushort> row0_32_even, Vector256<ushort> row0_32_odd) = Vector256.Widen(row0_32);
                        (Vector256<ushort> row1_32_even, Vector256<ushort> row1_32_odd) = Vector256.Widen(row1_32);
                        (Vector256<ushort> row2_32_even, Vector256<ushort> row2_32_odd) = Vector256.Widen(row2_32);
                        (Vector256<ushort> row3_32_even, Vector256<ushort> row3_32_odd) = Vector256.Widen(row3_32);

                        // Sum the rows vertically
                        Vector256<ushort> rowsSum_32_even_1 = Avx2.Add(row0_32_even, row1_32_even);
                        // Four bytes sum to at most 1020, so the 16-bit lanes cannot overflow.
                        Vector256<ushort> rowsSum_32_even_2 = Avx2.Add(row2_32_even, row3_32_even);
                        Vector256<ushort> rowsSum_32_even_total = Avx2.Add(rowsSum_32_even_1, rowsSum_32_even_2);

                        Vector256<ushort> rowsSum_32_odd_1 = Avx2.Add(row0_32_odd, row1_32_odd);
                        Vector256<ushort> rowsSum_32_odd_2 = Avx2.Add(row2_32_odd, row3_32_odd);
                        Vector256<ushort> rowsSum_32_odd_total = Avx2.Add(rowsSum_32_odd_1, rowsSum_32_odd_2);

                        // Sum adjacent pairs horizontally, within each 128-bit lane
                        var rowsSum_hsum_even = Avx2.HorizontalAdd(rowsSum_32_even_total.AsInt16(), rowsSum_32_odd_total.AsInt16()).AsUInt16();

                        // Sum adjacent pairs again, giving the sum of each 4x4 block.
                        // Lane 0 holds blocks 0, 1, 4, 5 and lane 1 holds blocks 2, 3, 6, 7
                        Vector256<ushort> rowsSum_hsum_quads = Avx2.HorizontalAdd(rowsSum_hsum_even.AsInt16(), Vector256<short>.Zero).AsUInt16();

                        // Move the 8 block sums together, in order, into the lower half
                        Vector256<ushort> rowsSum_hsum_even_shuffle_256 =
                            Vector256.Shuffle(
                                rowsSum_hsum_quads,
                                Vector256.Create(
                                    (ushort)0, (ushort)1, (ushort)8, (ushort)9,
                                    (ushort)2, (ushort)3, (ushort)10, (ushort)11,
                                    UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue,
                                    UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue));

                        // Vector256.Shuffle zeroes elements whose index is out of range, so the
                        // upper half is zero. The lower 128 bits hold block sums 0 through 7 in
                        // order.
                        Vector128<ushort> rowsSum_hsum_even_shuffle_128 = rowsSum_hsum_even_shuffle_256.GetLower();

                        // Divide sums by 16, rounding
                        Vector128<ushort> rowsSum_hsum_even_shuffle_128_div8 = Sse2.ShiftRightLogical(Sse2.Add(rowsSum_hsum_even_shuffle_128, eight_8), 4);

                        // PackUnsignedSaturate 8 pixels down to 8 bits each
                        Vector128<byte> resultPixelsRow = Sse2.PackUnsignedSaturate(rowsSum_hsum_even_shuffle_128_div8.AsInt16(), Vector128<short>.Zero);

                        // Store result for 8 pixels (64-bits) of dst
                        Sse2.StoreScalar((long*)dstPtr, resultPixelsRow.AsInt64());

                        // The destination advances 8 bytes while each source row advances 32,
                        // keeping the 1:4 horizontal ratio.
                        dstPtr += 8;

                        srcRow0 += 8 * 4;
                        srcRow1 += 8 * 4;
                        srcRow2 += 8 * 4;
                        srcRow3 += 8 * 4;
                    }
                }

                // This loop also picks up 4-pixel groups left over by the AVX2 loop, and it runs
                // alone on CPUs without AVX2.
                if (Ssse3.IsSupported)
                {
                    // Despite its name, this holds 8, the rounding bias added before dividing by
                    // 16.
                    Vector128<ushort> four_8 = Vector128.Create((ushort)8);

                    for (; x + 4 <= dstWidth; x += 4)
                    {
                        // 4 pixels at a time
                        Vector128<byte> row0_16 = Sse2.LoadVector128((byte*)srcRow0);
                        // UnpackLow widens bytes 0 to 7 and UnpackHigh widens bytes 8 to 15, so
                        // the two horizontal adds produce the sums of blocks 0 to 3, in order, in
                        // the low four elements.
                        Vector128<byte> row1_16 = Sse2.LoadVector128((byte*)srcRow1);
                        Vector128<byte> row2_16 = Sse2.LoadVector128((byte*)srcRow2);
                        Vector128<byte> row3_16 = Sse2.LoadVector128((byte*)srcRow3);

                        // Widen rows into upper and lower halves
                        Vector128<ushort> row0_16_even = Sse2.UnpackLow(row0_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row0_16_odd = Sse2.UnpackHigh(row0_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row1_16_even = Sse2.UnpackLow(row1_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row1_16_odd = Sse2.UnpackHigh(row1_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row2_16_even = Sse2.UnpackLow(row2_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row2_16_odd = Sse2.UnpackHigh(row2_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row3_16_even = Sse2.UnpackLow(row3_16, Vector128<byte>.Zero).AsUInt16();
                        Vector128<ushort> row3_16_odd = Sse2.UnpackHigh(row3_16, Vector128<byte>.Zero).AsUInt16();

                        // Sum the rows vertically
                        Vector128<ushort> rowsSum_16_even_1 = Sse2.Add(row0_16_even, row1_16_even);
                        Vector128<ushort> rowsSum_16_even_2 = Sse2.Add(row2_16_even, row3_16_even);
                        Vector128<ushort> rowsSum_16_even_total = Sse2.Add(rowsSum_16_even_1, rowsSum_16_even_2);

                        Vector128<ushort> rowsSum_16_odd_1 = Sse2.Add(row0_16_odd, row1_16_odd);
                        Vector128<ushort> rowsSum_16_odd_2 = Sse2.Add(row2_16_odd, row3_16_odd);
                        // A full block sums to at most 16 * 255 = 4080, which fits in a signed
                        // 16-bit value, so the signed HorizontalAdd gives correct unsigned
                        // results.
                        Vector128<ushort> rowsSum_16_odd_total = Sse2.Add(rowsSum_16_odd_1, rowsSum_16_odd_2);

                        // Sum adjacent pairs horizontally
                        var rowsSum_hsum_even = Ssse3.HorizontalAdd(rowsSum_16_even_total.AsInt16(), rowsSum_16_odd_total.AsInt16()).AsUInt16();

                        // Sum adjacent pairs again, giving the sums of the 4 blocks in the lower half
                        Vector128<ushort> rowsSum_hsum_quads = Ssse3.HorizontalAdd(rowsSum_hsum_even.AsInt16(), Vector128<short>.Zero).AsUInt16();

                        // Divide sums by 16, rounding
                        Vector128<ushort> rowsSum_hsum_even_shuffle_128_div8 = Sse2.ShiftRightLogical(Sse2.Add(rowsSum_hsum_quads, four_8), 4);

                        // PackUnsignedSaturate 4 pixels down to 8 bits each
                        Vector128<byte> resultPixelsRow = Sse2.PackUnsignedSaturate(rowsSum_hsum_even_shuffle_128_div8.AsInt16(), Vector128<short>.Zero);

                        // Store result for 4 pixels (32-bits) of dst
                        Sse2.StoreScalar((uint*)dstPtr, resultPixelsRow.AsUInt32());

                        // Only the low 32 bits are stored, which covers the four result bytes.
                        dstPtr += 4;

                        srcRow0 += 4 * 4;
                        srcRow1 += 4 * 4;
                        srcRow2 += 4 * 4;
                        srcRow3 += 4 * 4;
                    }
                }

                // Scalar fallback, one output pixel from four bytes in each of four rows.
                while (x < dstWidth)
                {
                    uint rowsSum_32_0 = *(uint*)srcRow0;
                    uint rowsSum_32_1 = *(uint*)srcRow1;
                    uint rowsSum_32_2 = *(uint*)srcRow2;
                    uint rowsSum_32_3 = *(uint*)srcRow3;

                    // Masking with 0x00ff00ff keeps bytes 0 and 2 in separate 16-bit slots. Four
                    // rows sum to at most 1020 per slot, so slots never carry into each other.
                    uint rowsSum_even = rowsSum_32_0 & 0x00ff00ff;
                    uint rowsSum_even_1 = rowsSum_32_1 & 0x00ff00ff;
                    uint rowsSum_even_2 = rowsSum_32_2 & 0x00ff00ff;
                    uint rowsSum_even_3 = rowsSum_32_3 & 0x00ff00ff;

                    uint sum = rowsSum_even + rowsSum_even_1 + rowsSum_even_2 + rowsSum_even_3;

                    // Bytes 1 and 3 sit in the high byte of each 16-bit slot, and four of byte 3
                    // can exceed 32 bits (4 * 255 << 24), so the sum is taken in 64 bits before
                    // shifting down by 8.
                    ulong rowsSum_odd = rowsSum_32_0 & 0xff00ff00;
                    ulong rowsSum_odd_1 = rowsSum_32_1 & 0xff00ff00;
                    ulong rowsSum_odd_2 = rowsSum_32_2 & 0xff00ff00;
                    ulong rowsSum_odd_3 = rowsSum_32_3 & 0xff00ff00;

                    uint prev = (uint)((rowsSum_odd + rowsSum_odd_1 + rowsSum_odd_2 + rowsSum_odd_3) >> 8);

                    sum += prev;
                    // Adds the two 16-bit slots, then rounds and divides by 16. With all bytes at
                    // 255, each slot is 2040, and (4080 + 8) >> 4 = 255.
                    sum = ((sum & 0xffff) + (sum >> 16) + 8) >> 4;

                    *dstPtr = (byte)sum;

                    ++dstPtr;

                    srcRow0 += 4;
                    srcRow1 += 4;
                    srcRow2 += 4;
                    srcRow3 += 4;

                    ++x;
                }

                // Skips destination padding so dstPtr reaches the start of the next output row.
                dstPtr += dstSkipDelta;

                srcRow0 += srcSkipDelta;
                srcRow1 += srcSkipDelta;
                srcRow2 += srcSkipDelta;
                srcRow3 += srcSkipDelta;
            }
        }
    }
}
