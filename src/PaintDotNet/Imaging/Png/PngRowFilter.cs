/*
 * Turns one raw row of PNG pixel bytes into a filtered row for compression. Byte 0 receives the
 * filter type code (0 None, 1 Sub, 2 Up, 3 Average, 4 Paeth), and the following bytes hold each
 * raw byte minus its predictor, modulo 256. ApplyFilter dispatches to one filter routine.
 * ChooseAndApplyBestFilter runs all five into a scratch buffer, scores each by the summed signed
 * magnitude of its bytes, and re-runs the cheapest into the caller's row. An empty prior row
 * stands for the first row, whose upper neighbours count as zero, and each routine walks the row
 * with 512-, 256- and 128-bit vector loops in turn before finishing byte by byte.
 */
using PaintDotNet.Native.LibPng;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Intrinsics;
using System.Runtime.Versioning;

namespace PaintDotNet.Imaging.Png;

internal static class PngRowFilter
{
    /// <summary>
    /// Candidate filters for ChooseAndApplyBestFilter, tried in this order. Because only a strictly
    /// lower cost replaces the current best, on a tie the earlier entry wins, so None beats every
    /// other filter at equal cost.
    /// </summary>
    private static readonly LibPngFilter[] singleFilters =
    [
        LibPngFilter.None,
        LibPngFilter.Sub,
        LibPngFilter.Up,
        LibPngFilter.Average,
        LibPngFilter.Paeth
    ];

    /// <summary>
    /// Writes rawRow, filtered by the given filter, into filteredRow, which must hold rawRow.Length
    /// + 1 bytes because the type code takes slot 0. priorRow is the previous unfiltered row of the
    /// same length, or empty for the first row. bytesPerPixel is the distance back to the left
    /// neighbour used by Sub, Average and Paeth.
    /// </summary>
    public static void ApplyFilter(
        LibPngFilter filter,
        ReadOnlySpan<byte> rawRow,
        ReadOnlySpan<byte> priorRow,
        int bytesPerPixel,
        Span<byte> filteredRow)
    {
        switch (filter)
        {
            case LibPngFilter.None:
                FilterNone(rawRow, filteredRow);
                break;

            case LibPngFilter.Sub:
                FilterSub(rawRow, bytesPerPixel, filteredRow);
                break;

            case LibPngFilter.Up:
                FilterUp(rawRow, priorRow, filteredRow);
                break;

            case LibPngFilter.Average:
                FilterAverage(rawRow, priorRow, bytesPerPixel, filteredRow);
                break;

            case LibPngFilter.Paeth:
                FilterPaeth(rawRow, priorRow, bytesPerPixel, filteredRow);
                break;

            // Any value outside the five listed filters is rejected rather than treated as None.
            default:
                throw ExceptionUtil.InvalidEnumArgumentException(filter);
        }
    }

    /// <summary>
    /// Returns the chosen filter after leaving its output in filteredRow. Every candidate is scored
    /// in a pooled scratch buffer, so filteredRow only receives the winner, at the cost of
    /// computing that filter a second time.
    /// </summary>
    public static LibPngFilter ChooseAndApplyBestFilter(
        ReadOnlySpan<byte> rawRow,
        ReadOnlySpan<byte> priorRow,
        int bytesPerPixel,
        Span<byte> filteredRow)
    {
        // One extra byte for the filter type code in slot 0.
        int filteredRowLength = rawRow.Length + 1;
        using RentedArray<byte> testFilteredRow_ = new RentedArray<byte>(filteredRowLength, zeroFill: true);
        Span<byte> testFilteredRow = testFilteredRow_.Span;

        LibPngFilter bestFilter = LibPngFilter.None;
        // Starting at the maximum makes the first candidate always become the best, so bestFilter
        // always names a scored filter.
        long bestFilteringCost = long.MaxValue;

        // Each candidate writes slot 0 and every data byte of the scratch row, so nothing has to
        // be reset between candidates.
        foreach (LibPngFilter singleFilter in singleFilters)
        {
            ApplyFilter(singleFilter, rawRow, priorRow, bytesPerPixel, testFilteredRow);

            long filteringCost = 0;
            // Scoring starts at slot 1, so the filter type code in slot 0 is never counted.
            ref byte testRef = ref Unsafe.Add(ref MemoryMarshal.GetReference(testFilteredRow), 1);

            nuint i = 0;
            nuint count = (nuint)rawRow.Length;

            // Each byte is read as a signed value and its magnitude is summed, so small positive
            // or negative residues score low; filtered bytes 0x02, 0xFE and 0x80 cost 2 + 2 + 128
            // = 132. The three vector blocks share i, so each wider block leaves its remainder to
            // the narrower ones and then the scalar loop.
            if (Vector512.IsHardwareAccelerated)
            {
                Vector512<uint> sum = Vector512<uint>.Zero;
                for (; i + (nuint)Vector512<byte>.Count <= count; i += (nuint)Vector512<byte>.Count)
                {
                    // Abs of sbyte -128 wraps back to -128, which reinterpreted as a byte is 128,
                    // the same cost the scalar loop gives for 0x80.
                    Vector512<byte> absBytes = Vector512.AsByte(Vector512.Abs(Vector512.AsSByte(Vector512.LoadUnsafe(in testRef, i))));
                    Vector512<ushort> lower = Vector512.WidenLower(absBytes);
                    Vector512<ushort> upper = Vector512.WidenUpper(absBytes);
                    // Bytes are widened twice, to ushort and then uint, so the four quarters add
                    // into uint lanes without wrapping at 255.
                    sum += Vector512.WidenLower(lower) + Vector512.WidenUpper(lower) + Vector512.WidenLower(upper) + Vector512.WidenUpper(upper);
                }

                // Lane sums are folded into the long total before the next narrower block starts
                // its own accumulator.
                filteringCost += Vector512.Sum(sum);
            }

            if (Vector256.IsHardwareAccelerated)
            {
                Vector256<uint> sum = Vector256<uint>.Zero;
                for (; i + (nuint)Vector256<byte>.Count <= count; i += (nuint)Vector256<byte>.Count)
                {
                    Vector256<byte> absBytes = Vector256.AsByte(Vector256.Abs(Vector256.AsSByte(Vector256.LoadUnsafe(in testRef, i))));
                    Vector256<ushort> lower = Vector256.WidenLower(absBytes);
                    Vector256<ushort> upper = Vector256.WidenUpper(absBytes);
                    sum += Vector256.WidenLower(lower) + Vector256.WidenUpper(lower) + Vector256.WidenLower(upper) + Vector256.WidenUpper(upper);
                }

                filteringCost += Vector256.Sum(sum);
            }

            if (Vector128.IsHardwareAccelerated)
            {
                Vector128<uint> sum = Vector128<uint>.Zero;
                for (; i + (nuint)Vector128<byte>.Count <= count; i += (nuint)Vector128<byte>.Count)
                {
                    Vector128<byte> absBytes = Vector128.AsByte(Vector128.Abs(Vector128.AsSByte(Vector128.LoadUnsafe(in testRef, i))));
                    Vector128<ushort> lower = Vector128.WidenLower(absBytes);
                    Vector128<ushort> upper = Vector128.WidenUpper(absBytes);
                    sum += Vector128.WidenLower(lower) + Vector128.WidenUpper(lower) + Vector128.WidenLower(upper) + Vector128.WidenUpper(upper);
                }

                filteringCost += Vector128.Sum(sum);
            }

            // Bytes left after the vector blocks, or the whole row when no vector width is
            // accelerated.
            for (; i < count; i++)
            {
                byte value = Unsafe.Add(ref testRef, i);
                // Same signed magnitude as the vector path: 0..127 count as they are, and 128..255
                // count as 256 minus the byte, so 0xFF costs 1.
                filteringCost += value <= 127 ? value : 256 - value;
            }

            // The strict comparison keeps the earlier filter on a tie.
            if (filteringCost < bestFilteringCost)
            {
                bestFilteringCost = filteringCost;
                bestFilter = singleFilter;
            }
        }

        // Re-runs the winner into the caller's buffer; testFilteredRow is only scratch and goes
        // back to the pool when disposed.
        ApplyFilter(bestFilter, rawRow, priorRow, bytesPerPixel, filteredRow);
        return bestFilter;
    }

    /// <summary>
    /// Type 0: the raw bytes are copied unchanged after the type code.
    /// </summary>
    public static void FilterNone(ReadOnlySpan<byte> rawRow, Span<byte> filteredRow)
    {
        filteredRow[0] = 0;
        rawRow.CopyTo(filteredRow.Slice(1));
    }

    /// <summary>
    /// Type 1: each byte minus the byte bytesPerPixel to its left in the same raw row. rawRow must
    /// hold at least bytesPerPixel bytes, or the span indexing in the first loop throws.
    /// </summary>
    public static unsafe void FilterSub(ReadOnlySpan<byte> rawRow, int bytesPerPixel, Span<byte> filteredRow)
    {
        filteredRow[0] = 1;

        // The first pixel has no left neighbour, which counts as zero, so its bytes pass through
        // unchanged.
        for (int i = 0; i < bytesPerPixel; i++)
        {
            filteredRow[i + 1] = rawRow[i];
        }

        // filteredRef points one past the type code, so the same index in rawRef and filteredRef
        // refers to the same pixel byte.
        ref byte rawRef = ref MemoryMarshal.GetReference(rawRow);
        ref byte filteredRef = ref Unsafe.Add(ref MemoryMarshal.GetReference(filteredRow), 1);

        // i1 stays the fixed left-neighbour offset, while i2 walks the row from the first byte
        // that has a left neighbour.
        nuint i1 = (nuint)bytesPerPixel;
        nuint i2 = i1;
        nuint count = (nuint)rawRow.Length;

        if (Vector512.IsHardwareAccelerated)
        {
            for (
                Vector512<byte> x_1, x_2;
                i2 + (nuint)Vector512<byte>.Count <= count;
                i2 += (nuint)Vector512<byte>.Count)
            {
                x_1 = Vector512.LoadUnsafe(in rawRef, i2);
                // Both loads read the raw row, never the output, so vector lanes do not depend on
                // each other, and the byte subtraction wraps modulo 256. With bytesPerPixel 3, raw
                // 10 at index 3 and 250 at index 0 give 10 - 250 = 16 mod 256.
                x_2 = Vector512.LoadUnsafe(in rawRef, i2 - i1);
                Vector512.StoreUnsafe(x_1 - x_2, ref filteredRef, i2);
            }
        }

        if (Vector256.IsHardwareAccelerated)
        {
            for (
                Vector256<byte> x_1, x_2;
                i2 + (nuint)Vector256<byte>.Count <= count;
                i2 += (nuint)Vector256<byte>.Count)
            {
                x_1 = Vector256.LoadUnsafe(in rawRef, i2);
                x_2 = Vector256.LoadUnsafe(in rawRef, i2 - i1);
                Vector256.StoreUnsafe(x_1 - x_2, ref filteredRef, i2);
            }
        }

        if (Vector128.IsHardwareAccelerated)
        {
            for (
                Vector128<byte> x_1, x_2;
                i2 + (nuint)Vector128<byte>.Count <= count;
                i2 += (nuint)Vector128<byte>.Count)
            {
                x_1 = Vector128.LoadUnsafe(in rawRef, i2);
                x_2 = Vector128.LoadUnsafe(in rawRef, i2 - i1);
                Vector128.StoreUnsafe(x_1 - x_2, ref filteredRef, i2);
            }
        }

        // Scalar tail; the unchecked byte cast gives the same modulo-256 result as the vector
        // subtraction.
        for (; i2 < count; ++i2)
        {
            Unsafe.Add(ref filteredRef, (nint)i2) = unchecked((byte)(Unsafe.Add(ref rawRef, (nint)i2) - Unsafe.Add(ref rawRef, (nint)i2 - (nint)i1)));
        }
    }

    /// <summary>
    /// Type 2: each byte minus the byte directly above it. The unchecked ref arithmetic relies on a
    /// non-empty priorRow being at least as long as rawRow.
    /// </summary>
    public static unsafe void FilterUp(ReadOnlySpan<byte> rawRow, ReadOnlySpan<byte> priorRow, Span<byte> filteredRow)
    {
        filteredRow[0] = 2;

        // With no prior row every byte above counts as zero, so the output equals the raw row.
        if (priorRow.IsEmpty)
        {
            rawRow.CopyTo(filteredRow.Slice(1));
            return;
        }

        ref byte rawRef = ref MemoryMarshal.GetReference(rawRow);
        ref byte priorRef = ref MemoryMarshal.GetReference(priorRow);
        ref byte filteredRef = ref Unsafe.Add(ref MemoryMarshal.GetReference(filteredRow), 1);

        nuint i = 0;
        nuint count = (nuint)rawRow.Length;

        // Same three-width cascade as Sub with a shared i; no neighbour offset is needed because
        // raw and prior bytes line up at the same index.
        if (Vector512.IsHardwareAccelerated)
        {
            for (
                Vector512<byte> x_1, x_2;
                i + (nuint)Vector512<byte>.Count <= count;
                i += (nuint)Vector512<byte>.Count)
            {
                x_1 = Vector512.LoadUnsafe(in rawRef, i);
                x_2 = Vector512.LoadUnsafe(in priorRef, i);
                Vector512.StoreUnsafe(x_1 - x_2, ref filteredRef, i);
            }
        }

        if (Vector256.IsHardwareAccelerated)
        {
            for (
                Vector256<byte> x_1, x_2;
                i + (nuint)Vector256<byte>.Count <= count;
                i += (nuint)Vector256<byte>.Count)
            {
                x_1 = Vector256.LoadUnsafe(in rawRef, i);
                x_2 = Vector256.LoadUnsafe(in priorRef, i);
                Vector256.StoreUnsafe(x_1 - x_2, ref filteredRef, i);
            }
        }

        if (Vector128.IsHardwareAccelerated)
        {
            for (
                Vector128<byte> x_1, x_2;
                i + (nuint)Vector128<byte>.Count <= count;
                i += (nuint)Vector128<byte>.Count)
            {
                x_1 = Vector128.LoadUnsafe(in rawRef, i);
                x_2 = Vector128.LoadUnsafe(in priorRef, i);
                Vector128.StoreUnsafe(x_1 - x_2, ref filteredRef, i);
            }
        }

        // Leftover bytes shorter than the narrowest accelerated vector.
        for (; i < count; i++)
        {
            Unsafe.Add(ref filteredRef, (nint)i) = unchecked((byte)(Unsafe.Add(ref rawRef, (nint)i) - Unsafe.Add(ref priorRef, (nint)i)));
        }
    }

    /// <summary>
    /// Type 3: each byte minus the floor of the mean of its left neighbour and the byte above,
    /// modulo 256.
    /// </summary>
    public static unsafe void FilterAverage(
        ReadOnlySpan<byte> rawRow,
        ReadOnlySpan<byte> priorRow,
        int bytesPerPixel,
        Span<byte> filteredRow)
    {
        filteredRow[0] = 3;

        // For the first pixel the left neighbour is zero, so the predictor is the byte above
        // halved, or zero with no prior row; raw 100 under 51 gives 100 - 25 = 75.
        for (int i = 0; i < bytesPerPixel; i++)
        {
            byte priorByte = priorRow.IsEmpty ? (byte)0 : priorRow[i];
            filteredRow[i + 1] = unchecked((byte)(rawRow[i] - (priorByte >> 1)));
        }

        ref byte rawRef = ref MemoryMarshal.GetReference(rawRow);
        ref byte filteredRef = ref Unsafe.Add(ref MemoryMarshal.GetReference(filteredRow), 1);

        nuint bpp = (nuint)bytesPerPixel;
        nuint length = (nuint)rawRow.Length;

        // Without a prior row the upper neighbour is zero and the predictor reduces to half the
        // left byte, so no widening is needed.
        if (priorRow.IsEmpty)
        {
            nuint i = bpp;

            if (Vector512.IsHardwareAccelerated)
            {
                for (; i + (nuint)Vector512<byte>.Count <= length; i += (nuint)Vector512<byte>.Count)
                {
                    Vector512<byte> xLoaded = Vector512.LoadUnsafe(in rawRef, i);
                    Vector512<byte> yLoaded = Vector512.LoadUnsafe(in rawRef, i - bpp);

                    // Shifting a byte vector right is a logical shift, so 201 >> 1 gives 100, as
                    // the scalar path does.
                    Vector512.StoreUnsafe(xLoaded - (yLoaded >> 1), ref filteredRef, i);
                }
            }

            if (Vector256.IsHardwareAccelerated)
            {
                for (; i + (nuint)Vector256<byte>.Count <= length; i += (nuint)Vector256<byte>.Count)
                {
                    Vector256<byte> xLoaded = Vector256.LoadUnsafe(in rawRef, i);
                    Vector256<byte> yLoaded = Vector256.LoadUnsafe(in rawRef, i - bpp);

                    Vector256.StoreUnsafe(xLoaded - (yLoaded >> 1), ref filteredRef, i);
                }
            }

            if (Vector128.IsHardwareAccelerated)
            {
                for (; i + (nuint)Vector128<byte>.Count <= length; i += (nuint)Vector128<byte>.Count)
                {
                    Vector128<byte> xLoaded = Vector128.LoadUnsafe(in rawRef, i);
                    Vector128<byte> yLoaded = Vector128.LoadUnsafe(in rawRef, i - bpp);

                    Vector128.StoreUnsafe(xLoaded - (yLoaded >> 1), ref filteredRef, i);
                }
            }

            for (; i < length; i++)
            {
                byte yLoaded = Unsafe.Add(ref rawRef, i - bpp);
                Unsafe.Add(ref filteredRef, i) = unchecked((byte)(Unsafe.Add(ref rawRef, i) - (yLoaded >> 1)));
            }
        }
        else
        {
            // With a prior row both neighbours are summed, and that sum can exceed 255.
            ref byte priorRef = ref MemoryMarshal.GetReference(priorRow);

            nuint i = bpp;

            if (Vector512.IsHardwareAccelerated)
            {
                for (Vector512<byte> xLoaded, yLoaded, zLoaded; i + (nuint)Vector512<byte>.Count <= length; i += (nuint)Vector512<byte>.Count)
                {
                    xLoaded = Vector512.LoadUnsafe(in rawRef, i);
                    yLoaded = Vector512.LoadUnsafe(in rawRef, i - bpp);
                    zLoaded = Vector512.LoadUnsafe(in priorRef, i);

                    // Widening to ushort before adding keeps the carry. With left 200 and above
                    // 100 the sum is 300 and the average 150, whereas byte addition would wrap to
                    // 44 and give 22.
                    var avgLower = (Vector512.WidenLower(yLoaded) + Vector512.WidenLower(zLoaded)) >> 1;
                    var avgUpper = (Vector512.WidenUpper(yLoaded) + Vector512.WidenUpper(zLoaded)) >> 1;

                    // Every average fits in a byte, so narrowing the two ushort halves loses
                    // nothing; the final subtraction wraps modulo 256.
                    Vector512.StoreUnsafe(xLoaded - Vector512.Narrow(avgLower, avgUpper), ref filteredRef, i);
                }
            }

            if (Vector256.IsHardwareAccelerated)
            {
                for (Vector256<byte> xLoaded, yLoaded, zLoaded; i + (nuint)Vector256<byte>.Count <= length; i += (nuint)Vector256<byte>.Count)
                {
                    xLoaded = Vector256.LoadUnsafe(in rawRef, i);
                    yLoaded = Vector256.LoadUnsafe(in rawRef, i - bpp);
                    zLoaded = Vector256.LoadUnsafe(in priorRef, i);

                    var avgLower = (Vector256.WidenLower(yLoaded) + Vector256.WidenLower(zLoaded)) >> 1;
                    var avgUpper = (Vector256.WidenUpper(yLoaded) + Vector256.WidenUpper(zLoaded)) >> 1;

                    Vector256.StoreUnsafe(xLoaded - Vector256.Narrow(avgLower, avgUpper), ref filteredRef, i);
                }
            }

            if (Vector128.IsHardwareAccelerated)
            {
                for (Vector128<byte> xLoaded, yLoaded, zLoaded; i + (nuint)Vector128<byte>.Count <= length; i += (nuint)Vector128<byte>.Count)
                {
                    xLoaded = Vector128.LoadUnsafe(in rawRef, i);
                    yLoaded = Vector128.LoadUnsafe(in rawRef, i - bpp);
                    zLoaded = Vector128.LoadUnsafe(in priorRef, i);

                    var avgLower = (Vector128.WidenLower(yLoaded) + Vector128.WidenLower(zLoaded)) >> 1;
                    var avgUpper = (Vector128.WidenUpper(yLoaded) + Vector128.WidenUpper(zLoaded)) >> 1;

                    Vector128.StoreUnsafe(xLoaded - Vector128.Narrow(avgLower, avgUpper), ref filteredRef, i);
                }
            }

            for (; i < length; i++)
            {
                byte yLoaded = Unsafe.Add(ref rawRef, i - bpp);
                byte zLoaded = Unsafe.Add(ref priorRef, i);
                // The byte sum is promoted to int, so this matches the widened vector average.
                Unsafe.Add(ref filteredRef, i) = unchecked((byte)(Unsafe.Add(ref rawRef, i) - (byte)((yLoaded + zLoaded) >> 1)));
            }
        }
    }

    /// <summary>
    /// Type 4: each byte minus the Paeth predictor of its left (a), upper (b) and upper-left (c)
    /// neighbours, as PaethPredictor defines it.
    /// </summary>
    public static unsafe void FilterPaeth(
        ReadOnlySpan<byte> rawRow,
        ReadOnlySpan<byte> priorRow,
        int bytesPerPixel,
        Span<byte> filteredRow)
    {
        // With no prior row b and c are zero, so PaethPredictor(a, 0, 0) has p = a and pa = 0 and
        // always returns a. The output therefore equals Sub, and only the type code is changed
        // afterwards.
        if (priorRow.IsEmpty)
        {
            FilterSub(rawRow, bytesPerPixel, filteredRow);
            filteredRow[0] = 4;
            return;
        }

        filteredRow[0] = 4;

        // For the first pixel a and c are zero, and PaethPredictor(0, b, 0) returns b (or 0 when b
        // is 0, the same value), so the predictor is the byte above.
        for (int i = 0; i < bytesPerPixel; i++)
        {
            byte priorByte = priorRow.IsEmpty ? (byte)0 : priorRow[i];
            filteredRow[i + 1] = unchecked((byte)(rawRow[i] - priorByte));
        }

        ref byte rawRef = ref MemoryMarshal.GetReference(rawRow);
        ref byte filteredRef = ref Unsafe.Add(ref MemoryMarshal.GetReference(filteredRow), 1);

        nuint bpp = (nuint)bytesPerPixel;
        nuint length = (nuint)rawRow.Length;

        ref byte priorRef = ref MemoryMarshal.GetReference(priorRow);

        nuint i1 = bpp;

        if (Vector512.IsHardwareAccelerated)
        {
            Vector512<short> avgShort1, yYorUpper, aAorLower, estimateShort1, pLessEstShortLower, _pbsubEstShort, paLessPcLower, _paSubPcVeryShort, pbLessPcLower;
            Vector512<byte> paethByte1;

            for (Vector512<byte> avgByte1, yYorByte, aAorByte, cCorByte; i1 + (nuint)Vector512<byte>.Count <= length; i1 += (nuint)Vector512<byte>.Count)
            {
                // avgByte1 holds the left byte a, yYorByte the upper byte b, aAorByte the
                // upper-left byte c, and cCorByte the current raw byte.
                avgByte1 = Vector512.LoadUnsafe(in rawRef, i1 - bpp);
                yYorByte = Vector512.LoadUnsafe(in priorRef, i1);
                aAorByte = Vector512.LoadUnsafe(in priorRef, i1 - bpp);
                cCorByte = Vector512.LoadUnsafe(in rawRef, i1);

                // Bytes are widened to 16-bit lanes because p = a + b - c ranges from -255 to 510,
                // beyond a byte. The lower half of the vector is handled first and the upper half
                // below.
                avgShort1 = Vector512.AsInt16(Vector512.WidenLower(avgByte1));
                yYorUpper = Vector512.AsInt16(Vector512.WidenLower(yYorByte));
                aAorLower = Vector512.AsInt16(Vector512.WidenLower(aAorByte));

                // This is the estimate p, and the three Abs differences that follow are pa, pb and
                // pc.
                estimateShort1 = avgShort1 + yYorUpper - aAorLower;

                pLessEstShortLower = Vector512.Abs(estimateShort1 - avgShort1);
                _pbsubEstShort = Vector512.Abs(estimateShort1 - yYorUpper);
                _paSubPcVeryShort = Vector512.Abs(estimateShort1 - aAorLower);

                // The masks reproduce PaethPredictor's tie order: a when pa is no larger than both
                // pb and pc, else b when pb <= pc, else c.
                paLessPcLower = Vector512.LessThanOrEqual(pLessEstShortLower, _pbsubEstShort) & Vector512.LessThanOrEqual(pLessEstShortLower, _paSubPcVeryShort);
                pbLessPcLower = Vector512.LessThanOrEqual(_pbsubEstShort, _paSubPcVeryShort);

                // For a lane with a 10, b 20, c 15: p = 15, pa = 5, pb = 5, pc = 0, so the first
                // mask is false, pb <= pc also fails, and c (15) is selected.
                var upperOne1 =
                    Vector512.ConditionalSelect(
                        paLessPcLower,
                        avgShort1,
                        Vector512.ConditionalSelect(pbLessPcLower, yYorUpper, aAorLower));

                // Same computation for the upper half of the byte lanes.
                var yYorUpper2 = Vector512.AsInt16(Vector512.WidenUpper(yYorByte));
                var aAorLower2 = Vector512.AsInt16(Vector512.WidenUpper(aAorByte));
                var avgShort2 = Vector512.AsInt16(Vector512.WidenUpper(avgByte1));

                Vector512<short> estimateShort2 = avgShort2 + yYorUpper2 - aAorLower2;

                Vector512<short> pLessEstShortUpper = Vector512.Abs(estimateShort2 - avgShort2);
                Vector512<short> _pbsubEstShort2 = Vector512.Abs(estimateShort2 - yYorUpper2);
                Vector512<short> _paSubPcVeryShort2 = Vector512.Abs(estimateShort2 - aAorLower2);

                Vector512<short> paLessPcUpper = Vector512.LessThanOrEqual(pLessEstShortUpper, _pbsubEstShort2) & Vector512.LessThanOrEqual(pLessEstShortUpper, _paSubPcVeryShort2);
                Vector512<short> pbLessPcUpper = Vector512.LessThanOrEqual(_pbsubEstShort2, _paSubPcVeryShort2);

                var upperTwo1 =
                    Vector512.ConditionalSelect(
                        paLessPcUpper,
                        avgShort2,
                        Vector512.ConditionalSelect(pbLessPcUpper, yYorUpper2, aAorLower2));

                // The selected predictors are original bytes in 0..255, so narrowing the two
                // halves loses nothing; the subtraction from the current byte wraps modulo 256.
                paethByte1 = Vector512.Narrow(Vector512.AsUInt16(upperOne1), Vector512.AsUInt16(upperTwo1));
                Vector512.StoreUnsafe(cCorByte - paethByte1, ref filteredRef, i1);
            }
        }

        // The 256- and 128-bit blocks repeat the same steps and continue from the i1 left by the
        // wider loop.
        if (Vector256.IsHardwareAccelerated)
        {
            Vector256<short> avgShort1, yYorUpper, aAorLower, estimateShort1, pLessEstShortLower, _pbsubEstShort, paLessPcLower, _paSubPcVeryShort, pbLessPcLower;
            Vector256<byte> paethByte1;

            for (Vector256<byte> avgByte1, yYorByte, aAorByte, cCorByte; i1 + (nuint)Vector256<byte>.Count <= length; i1 += (nuint)Vector256<byte>.Count)
            {
                avgByte1 = Vector256.LoadUnsafe(in rawRef, i1 - bpp);
                yYorByte = Vector256.LoadUnsafe(in priorRef, i1);
                aAorByte = Vector256.LoadUnsafe(in priorRef, i1 - bpp);
                cCorByte = Vector256.LoadUnsafe(in rawRef, i1);

                avgShort1 = Vector256.AsInt16(Vector256.WidenLower(avgByte1));
                yYorUpper = Vector256.AsInt16(Vector256.WidenLower(yYorByte));
                aAorLower = Vector256.AsInt16(Vector256.WidenLower(aAorByte));

                estimateShort1 = avgShort1 + yYorUpper - aAorLower;

                pLessEstShortLower = Vector256.Abs(estimateShort1 - avgShort1);
                _pbsubEstShort = Vector256.Abs(estimateShort1 - yYorUpper);
                _paSubPcVeryShort = Vector256.Abs(estimateShort1 - aAorLower);

                paLessPcLower = Vector256.LessThanOrEqual(pLessEstShortLower, _pbsubEstShort) & Vector256.LessThanOrEqual(pLessEstShortLower, _paSubPcVeryShort);
                pbLessPcLower = Vector256.LessThanOrEqual(_pbsubEstShort, _paSubPcVeryShort);

                var upperOne1 =
                    Vector256.ConditionalSelect(
                        paLessPcLower,
                        avgShort1,
                        Vector256.ConditionalSelect(pbLessPcLower, yYorUpper, aAorLower));

                var yYorUpper2 = Vector256.AsInt16(Vector256.WidenUpper(yYorByte));
                var aAorLower2 = Vector256.AsInt16(Vector256.WidenUpper(aAorByte));
                var avgShort2 = Vector256.AsInt16(Vector256.WidenUpper(avgByte1));

                Vector256<short> estimateShort2 = avgShort2 + yYorUpper2 - aAorLower2;

                Vector256<short> pLessEstShortUpper = Vector256.Abs(estimateShort2 - avgShort2);
                Vector256<short> _pbsubEstShort2 = Vector256.Abs(estimateShort2 - yYorUpper2);
                Vector256<short> _paSubPcVeryShort2 = Vector256.Abs(estimateShort2 - aAorLower2);

                Vector256<short> paLessPcUpper = Vector256.LessThanOrEqual(pLessEstShortUpper, _pbsubEstShort2) & Vector256.LessThanOrEqual(pLessEstShortUpper, _paSubPcVeryShort2);
                Vector256<short> pbLessPcUpper = Vector256.LessThanOrEqual(_pbsubEstShort2, _paSubPcVeryShort2);

                var upperTwo1 =
                    Vector256.ConditionalSelect(
                        paLessPcUpper,
                        avgShort2,
                        Vector256.ConditionalSelect(pbLessPcUpper, yYorUpper2, aAorLower2));

                paethByte1 = Vector256.Narrow(Vector256.AsUInt16(upperOne1), Vector256.AsUInt16(upperTwo1));
                Vector256.StoreUnsafe(cCorByte - paethByte1, ref filteredRef, i1);
            }
        }

        // Narrowest vector pass; whatever is shorter than one 128-bit vector falls to the scalar
        // loop.
        if (Vector128.IsHardwareAccelerated)
        {
            Vector128<short> avgShort1, yYorUpper, aAorLower, estimateShort1, pLessEstShortLower, _pbsubEstShort, paLessPcLower, _paSubPcVeryShort, pbLessPcLower;
            Vector128<byte> paethByte1;

            for (Vector128<byte> avgByte1, yYorByte, aAorByte, cCorByte; i1 + (nuint)Vector128<byte>.Count <= length; i1 += (nuint)Vector128<byte>.Count)
            {
                avgByte1 = Vector128.LoadUnsafe(in rawRef, i1 - bpp);
                yYorByte = Vector128.LoadUnsafe(in priorRef, i1);
                aAorByte = Vector128.LoadUnsafe(in priorRef, i1 - bpp);
                cCorByte = Vector128.LoadUnsafe(in rawRef, i1);

                avgShort1 = Vector128.AsInt16(Vector128.WidenLower(avgByte1));
                yYorUpper = Vector128.AsInt16(Vector128.WidenLower(yYorByte));
                aAorLower = Vector128.AsInt16(Vector128.WidenLower(aAorByte));

                estimateShort1 = avgShort1 + yYorUpper - aAorLower;

                pLessEstShortLower = Vector128.Abs(estimateShort1 - avgShort1);
                _pbsubEstShort = Vector128.Abs(estimateShort1 - yYorUpper);
                _paSubPcVeryShort = Vector128.Abs(estimateShort1 - aAorLower);

                paLessPcLower = Vector128.LessThanOrEqual(pLessEstShortLower, _pbsubEstShort) & Vector128.LessThanOrEqual(pLessEstShortLower, _paSubPcVeryShort);
                pbLessPcLower = Vector128.LessThanOrEqual(_pbsubEstShort, _paSubPcVeryShort);

                var upperOne1 =
                    Vector128.ConditionalSelect(
                        paLessPcLower,
                        avgShort1,
                        Vector128.ConditionalSelect(pbLessPcLower, yYorUpper, aAorLower));

                var yYorUpper2 = Vector128.AsInt16(Vector128.WidenUpper(yYorByte));
                var aAorLower2 = Vector128.AsInt16(Vector128.WidenUpper(aAorByte));
                var avgShort2 = Vector128.AsInt16(Vector128.WidenUpper(avgByte1));

                Vector128<short> estimateShort2 = avgShort2 + yYorUpper2 - aAorLower2;

                Vector128<short> pLessEstShortUpper = Vector128.Abs(estimateShort2 - avgShort2);
                Vector128<short> _pbsubEstShort2 = Vector128.Abs(estimateShort2 - yYorUpper2);
                Vector128<short> _paSubPcVeryShort2 = Vector128.Abs(estimateShort2 - aAorLower2);

                Vector128<short> paLessPcUpper = Vector128.LessThanOrEqual(pLessEstShortUpper, _pbsubEstShort2) & Vector128.LessThanOrEqual(pLessEstShortUpper, _paSubPcVeryShort2);
                Vector128<short> pbLessPcUpper = Vector128.LessThanOrEqual(_pbsubEstShort2, _paSubPcVeryShort2);

                var upperTwo1 =
                    Vector128.ConditionalSelect(
                        paLessPcUpper,
                        avgShort2,
                        Vector128.ConditionalSelect(pbLessPcUpper, yYorUpper2, aAorLower2));

                paethByte1 = Vector128.Narrow(Vector128.AsUInt16(upperOne1), Vector128.AsUInt16(upperTwo1));
                Vector128.StoreUnsafe(cCorByte - paethByte1, ref filteredRef, i1);
            }
        }

        // The scalar tail computes the same predictor one byte at a time.
        for (; i1 < length; i1++)
        {
            byte rawRefLessBpp = Unsafe.Add(ref rawRef, i1 - bpp);
            byte priorRefCurr = Unsafe.Add(ref priorRef, i1);
            byte priorRefLessBpp = Unsafe.Add(ref priorRef, i1 - bpp);
            Unsafe.Add(ref filteredRef, i1) = unchecked((byte)(
                Unsafe.Add(ref rawRef, i1) - PaethPredictor(rawRefLessBpp, priorRefCurr, priorRefLessBpp)));
        }
    }

    /// <summary>
    /// Picks whichever of a (left), b (above) or c (upper-left) lies closest to a + b - c,
    /// preferring a and then b on ties. For a 100, b 50, c 60: p is 90, pa 10, pb 40 and pc 30, so
    /// a is returned.
    /// </summary>
    private static byte PaethPredictor(byte a, byte b, byte c)
    {
        // int arithmetic keeps negative and over-255 estimates exact.
        int p = a + b - c;
        int pa = Math.Abs(p - a);
        int pb = Math.Abs(p - b);
        int pc = Math.Abs(p - c);

        if (pa <= pb && pa <= pc)
        {
            return a;
        }
        else if (pb <= pc)
        {
            return b;
        }
        else
        {
            return c;
        }
    }
}
