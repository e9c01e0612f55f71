/*
 * Halves or quarters a 32-bit-per-pixel image in both dimensions with a box filter. Input is
 * either already premultiplied BGRA, or straight BGRA that is premultiplied as each pixel is read.
 * Each public entry point picks an AVX2, SSSE3 or scalar row kernel from CPU support and the
 * caller's flags. A shared loop then feeds that kernel one destination row at a time, stepping the
 * source two or four byte strides per row. The kernels are built from small stateless load,
 * premultiply and average structs plugged in as struct-constrained generics. A vector kernel
 * handles whole blocks of 8 or 4 outputs and passes the rest to the next narrower kernel.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Rendering;

#pragma warning disable IDE0051 // Member is unused
#pragma warning disable IDE1006 // Naming Styles

/// <summary>
/// Static home for the resize kernels: the public members take raw scan pointers, sizes and byte
/// strides, and everything else is private building blocks for them.
/// </summary>
internal static class ResizeBoxFilterKernels
{
    /// <summary>
    /// Applied to every method here, so the thin struct wrappers can be inlined into the calling
    /// kernel instead of costing a call per pixel.
    /// </summary>
    private const MethodImplOptions methodImplOptions = MethodImplOptions.AggressiveInlining;

    #region Sampling (dimension reduction)

    /// <summary>
    /// Resizes a 32-bit image by a factor of 2 using a box filter.
    /// The destination dimensions must be half the source dimensions.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    private static unsafe void ResizeBoxFilterDiv2Bpp32<TResizeBoxFilterDiv2Bpp32Extent>(uint* pDstScan0, int dstWidth, int dstHeight, int dstStride, uint* pSrcScan0, int srcStride)
        where TResizeBoxFilterDiv2Bpp32Extent : struct, IResizeBoxFilterBpp32Extent
    {
        // Only the two scan pointers are checked; sizes and strides are taken as given, so the
        // source must span at least 2*dstWidth pixels per row and 2*dstHeight rows.
        Validate.Begin()
            .IsNotNull(pDstScan0)
            .IsNotNull(pSrcScan0)
            .Check();

        // A default instance is enough because every extent struct is stateless; with the struct
        // constraint the JIT compiles a separate copy of this loop per extent type and can inline
        // its Invoke.
        var filter = default(TResizeBoxFilterDiv2Bpp32Extent);
        var pDstRow = pDstScan0;
        var pSrcRow = pSrcScan0;

        // r is unsigned while dstHeight is int, so the comparison is done in long; a zero or
        // negative height exits at once without touching memory.
        for (uint r = 0; r < dstHeight; ++r)
        {
            // The extent gets the top source row of the pair and the stride in bytes, and finds
            // the row below as pSrcRow plus srcStride itself.
            filter.Invoke((uint)dstWidth, pDstRow, pSrcRow, (uint)srcStride);

            // Strides are in bytes, so pointers are stepped through byte* to allow padded rows
            // whose stride is not a multiple of the pixel size.
            pDstRow = (uint*)((byte*)pDstRow + dstStride);
            // Two source rows are consumed per destination row; destination row 3, for example,
            // reads source rows 6 and 7.
            pSrcRow = (uint*)((byte*)pSrcRow + 2 * srcStride);
        }
    }

    /// <summary>
    /// Resizes an image by a factor of 2, with intrinsics support.
    /// Different variants are used depending on whether the specified instruction sets are supported.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    private static unsafe void ResizeBoxFilterDiv2Bpp32<TResizeBoxFilterDiv2Bpp32Extent_AVX2, TResizeBoxFilterDiv2Bpp32Extent_SSSE3, TResizeBoxFilterDiv2Bpp32Extent_Scalar>(
        bool isAvx2Supported,
        bool isSsse3Supported,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
            where TResizeBoxFilterDiv2Bpp32Extent_AVX2 : struct, IResizeBoxFilterBpp32Extent
            where TResizeBoxFilterDiv2Bpp32Extent_SSSE3 : struct, IResizeBoxFilterBpp32Extent
            where TResizeBoxFilterDiv2Bpp32Extent_Scalar : struct, IResizeBoxFilterBpp32Extent
    {
        // The widest instruction set wins; the flags arrive already ANDed with hardware support by
        // the public callers, so no detection happens here.
        if (isAvx2Supported)
        {
            ResizeBoxFilterDiv2Bpp32<TResizeBoxFilterDiv2Bpp32Extent_AVX2>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
        else if (isSsse3Supported)
        {
            ResizeBoxFilterDiv2Bpp32<TResizeBoxFilterDiv2Bpp32Extent_SSSE3>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
        else
        {
            ResizeBoxFilterDiv2Bpp32<TResizeBoxFilterDiv2Bpp32Extent_Scalar>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
    }

    /// <summary>
    /// If AVX2 or SSSE3 is supported, then this method does a 2X fast scale using these extensions.
    /// Otherwise, it uses a scalar method.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv2Pbgra32(
        bool allowAvx2,
        bool allowSsse3,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        // A caller can rule out a path with its flag but cannot force one the CPU lacks, because
        // each flag is ANDed with IsSupported before dispatch.
        ResizeBoxFilterDiv2Bpp32<ResizeBoxFilterDiv2Pbgra32Extent_AVX2, ResizeBoxFilterDiv2Pbgra32Extent_SSSE3, ResizeBoxFilterDiv2Pbgra32Extent_Scalar>(
            allowAvx2 && Avx2.IsSupported, allowSsse3 && Ssse3.IsSupported, pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
    }

    /// <inheritdoc cref="ResizeBoxFilterDiv2Pbgra32(bool, bool, uint*, int, int, int, uint*, int)"/>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv2Pbgra32(
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        // Passes raw hardware support as both flags, so the widest available instruction set is
        // used.
        ResizeBoxFilterDiv2Pbgra32(
            Avx2.IsSupported,
            Ssse3.IsSupported,
            pDstScan0,
            dstWidth,
            dstHeight,
            dstStride,
            pSrcScan0,
            srcStride);
    }

    /// <summary>
    /// If AVX2 or SSSE3 is supported, then this method does a 2X fast scale using these extensions.
    /// Otherwise, it uses a scalar method.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv2Bgra32ToPbgra32(
        bool allowAvx2,
        bool allowSsse3,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        // Same dispatch as the premultiplied overload, but with extents whose loaders premultiply
        // each straight BGRA pixel before any averaging, so the output is premultiplied.
        ResizeBoxFilterDiv2Bpp32<ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_AVX2, ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_SSSE3, ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_Scalar>(
            allowAvx2 && Avx2.IsSupported, allowSsse3 && Ssse3.IsSupported, pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
    }

    /// <inheritdoc cref="ResizeBoxFilterDiv2Bgra32ToPbgra32(bool, bool, uint*, int, int, int, uint*, int)"/>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv2Bgra32ToPbgra32(
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        ResizeBoxFilterDiv2Bgra32ToPbgra32(
            Avx2.IsSupported,
            Ssse3.IsSupported,
            pDstScan0,
            dstWidth,
            dstHeight,
            dstStride,
            pSrcScan0,
            srcStride);
    }

    /// <summary>
    /// Resizes a 32-bit image by a factor of 4 using a box filter.
    /// The destination dimensions must be a quarter of the source dimensions.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    private static unsafe void ResizeBoxFilterDiv4Bpp32<TResizeBoxFilterDiv4Bpp32Extent>(uint* pDstScan0, int dstWidth, int dstHeight, int dstStride, uint* pSrcScan0, int srcStride)
        where TResizeBoxFilterDiv4Bpp32Extent : struct, IResizeBoxFilterBpp32Extent
    {
        // As in the half-size loop, only the pointers are checked; the source must span at least
        // 4*dstWidth pixels per row and 4*dstHeight rows.
        Validate.Begin()
            .IsNotNull(pDstScan0)
            .IsNotNull(pSrcScan0)
            .Check();

        var filter = default(TResizeBoxFilterDiv4Bpp32Extent);
        var pDstRow = pDstScan0;
        var pSrcRow = pSrcScan0;

        // Same signed/unsigned comparison as the half-size loop: a zero or negative height writes
        // nothing.
        for (uint r = 0; r < dstHeight; ++r)
        {
            filter.Invoke((uint)dstWidth, pDstRow, pSrcRow, (uint)srcStride);

            pDstRow = (uint*)((byte*)pDstRow + dstStride);
            // Four source rows per destination row: destination row r starts at source row 4r, and
            // the extent reaches rows 4r+1 to 4r+3 through multiples of the stride.
            pSrcRow = (uint*)((byte*)pSrcRow + 4 * srcStride);
        }
    }

    /// <summary>
    /// Resizes an image by a factor of 4, with intrinsics support.
    /// Different variants are used depending on whether the specified instruction sets are supported.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    private static unsafe void ResizeBoxFilterDiv4Bpp32<TResizeBoxFilterDiv4Bpp32Extent_AVX2, TResizeBoxFilterDiv4Bpp32Extent_SSSE3, TResizeBoxFilterDiv4Bpp32Extent_Scalar>(
        bool isAvx2Supported,
        bool isSsse3Supported,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
            where TResizeBoxFilterDiv4Bpp32Extent_AVX2 : struct, IResizeBoxFilterBpp32Extent
            where TResizeBoxFilterDiv4Bpp32Extent_SSSE3 : struct, IResizeBoxFilterBpp32Extent
            where TResizeBoxFilterDiv4Bpp32Extent_Scalar : struct, IResizeBoxFilterBpp32Extent
    {
        // Same preference order as the half-size dispatcher: AVX2, then the middle slot, then
        // scalar.
        if (isAvx2Supported)
        {
            ResizeBoxFilterDiv4Bpp32<TResizeBoxFilterDiv4Bpp32Extent_AVX2>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
        else if (isSsse3Supported)
        {
            ResizeBoxFilterDiv4Bpp32<TResizeBoxFilterDiv4Bpp32Extent_SSSE3>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
        else
        {
            ResizeBoxFilterDiv4Bpp32<TResizeBoxFilterDiv4Bpp32Extent_Scalar>(pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
        }
    }

    /// <summary>
    /// If AVX2 or SSSE3 is supported, then this method does a 4X fast scale using these extensions.
    /// Otherwise, it uses a scalar method.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv4Pbgra32(
        bool allowAvx2,
        bool allowSsse3,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        // The middle slot here takes the SSE2 extent, which uses only SSE2 operations, yet it is
        // reached through the SSSE3 flag like the other overloads; otherwise the scalar extent
        // runs.
        ResizeBoxFilterDiv4Bpp32<ResizeBoxFilterDiv4Pbgra32Extent_AVX2, ResizeBoxFilterDiv4Pbgra32Extent_SSE2, ResizeBoxFilterDiv4Pbgra32Extent_Scalar>(
            allowAvx2 && Avx2.IsSupported, allowSsse3 && Ssse3.IsSupported, pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
    }

    /// <inheritdoc cref="ResizeBoxFilterDiv4Pbgra32(bool, bool, uint*, int, int, int, uint*, int)"/>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv4Pbgra32(
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        ResizeBoxFilterDiv4Pbgra32(
            Avx2.IsSupported,
            Ssse3.IsSupported,
            pDstScan0,
            dstWidth,
            dstHeight,
            dstStride,
            pSrcScan0,
            srcStride);
    }

    /// <summary>
    /// If AVX2 or SSSE3 is supported, then this method does a 4X fast scale using these extensions.
    /// Otherwise, it uses a scalar method.
    /// </summary>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv4Bgra32ToPbgra32(
        bool allowAvx2,
        bool allowSsse3,
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        // Premultiplying on load lets straight BGRA be averaged as premultiplied data; the middle
        // extent needs SSSE3 for the byte shuffle in its alpha extraction.
        ResizeBoxFilterDiv4Bpp32<ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_AVX2, ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_SSSE3, ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_Scalar>(
            allowAvx2 && Avx2.IsSupported, allowSsse3 && Ssse3.IsSupported, pDstScan0, dstWidth, dstHeight, dstStride, pSrcScan0, srcStride);
    }

    /// <inheritdoc cref="ResizeBoxFilterDiv4Bgra32ToPbgra32(bool, bool, uint*, int, int, int, uint*, int)"/>
    [MethodImpl(methodImplOptions)]
    public static unsafe void ResizeBoxFilterDiv4Bgra32ToPbgra32(
        uint* pDstScan0,
        int dstWidth,
        int dstHeight,
        int dstStride,
        uint* pSrcScan0,
        int srcStride)
    {
        ResizeBoxFilterDiv4Bgra32ToPbgra32(
            Avx2.IsSupported,
            Ssse3.IsSupported,
            pDstScan0,
            dstWidth,
            dstHeight,
            dstStride,
            pSrcScan0,
            srcStride);
    }

    #endregion

    #region Surface load primitives

    /// <summary>
    /// Plain 4-byte pixel read, used directly for premultiplied input and as the first step of the
    /// scalar premultiplying loader.
    /// </summary>
    private readonly struct Load32bpp_Scalar : ILoad<uint>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe uint Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe uint StaticInvoke(void* p) => *(uint*)p;
    }

    /// <summary>
    /// Reads four consecutive pixels with an unaligned 16-byte load, so scan rows need no
    /// particular alignment.
    /// </summary>
    private readonly struct Load32bpp_SSE2 : ILoad<Vector128<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe Vector128<uint> Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe Vector128<uint> StaticInvoke(void* p) => Sse2.LoadVector128((uint*)p);
    }

    /// <summary>
    /// Reads eight consecutive pixels with an unaligned 32-byte load; the instruction belongs to
    /// AVX, which AVX2 hardware includes.
    /// </summary>
    private readonly struct Load32bpp_AVX2 : ILoad<Vector256<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe Vector256<uint> Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe Vector256<uint> StaticInvoke(void* p) => Avx.LoadVector256((uint*)p);
    }

    #endregion

    #region Fast scale primitives

    /// <summary>
    /// Scales a byte by frac/255 with rounding, using shifts and adds instead of a division.
    /// </summary>
    private readonly struct FastScale_Scalar : IFastScale<byte>
    {
        [MethodImpl(methodImplOptions)]
        public byte Invoke(byte x, byte frac) => StaticInvoke(x, frac);

        [MethodImpl(methodImplOptions)]
        public static byte StaticInvoke(byte x, byte frac)
        {
            // Adding 128 rounds to nearest; the product is at most 255*255 = 65025, so temp easily
            // fits in an int.
            int temp = (x * frac) + 128;
            // Adding temp>>8 before the final shift turns a divide by 256 into a close divide by
            // 255: for x = frac = 255, temp = 65153, temp>>8 = 254, and (254 + 65153) >> 8 = 255;
            // for x = frac = 128 the result is 64, the rounded value of 16384/255.
            return (byte)(((temp >> 8) + temp) >> 8);
        }
    }

    /// <summary>
    /// Same fast-scale formula on eight 16-bit lanes, each holding a byte value zero-extended.
    /// </summary>
    private readonly struct FastScale_SSE2_Iu16vec8 : IFastScale<Vector128<ushort>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector128<ushort> Invoke(Vector128<ushort> x, Vector128<ushort> frac) => StaticInvoke(x, frac);

        [MethodImpl(methodImplOptions)]
        public static Vector128<ushort> StaticInvoke(Vector128<ushort> x, Vector128<ushort> frac)
        {
            // Per-lane rounding constant, the vector counterpart of the scalar +128.
            Vector128<ushort> gu_FastScaleRound = Vector128.Create((ushort)128);

            // MultiplyLow keeps only the low 16 bits of each product, which suffices because byte
            // inputs give at most 65025, and adding 128 gives 65153, still below 65536.
            Vector128<ushort> temp = Sse2.Add(Sse2.MultiplyLow(x, frac), gu_FastScaleRound);

            Vector128<ushort> temp2 = Sse2.ShiftRightLogical(temp, 8);
            // The sum is at most 65153 + 254 = 65407, so this add cannot wrap a 16-bit lane.
            return Sse2.ShiftRightLogical(Sse2.Add(temp, temp2), 8);
        }
    }

    /// <summary>
    /// Scales sixteen bytes by sixteen per-byte fractions by widening to 16 bits, applying the
    /// 16-bit formula and narrowing back.
    /// </summary>
    private readonly struct FastScale_SSE2_Iu8vec16 : IFastScale<Vector128<byte>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector128<byte> Invoke(Vector128<byte> x, Vector128<byte> frac) => StaticInvoke(x, frac);

        [MethodImpl(methodImplOptions)]
        public static Vector128<byte> StaticInvoke(Vector128<byte> x, Vector128<byte> frac)
        {
            // Interleaving with zero bytes zero-extends bytes 0..7 into eight ushort lanes; the
            // UnpackHigh calls do the same for bytes 8..15.
            Vector128<ushort> intermLoX = Vector128.AsUInt16(Sse2.UnpackLow(x, Vector128<byte>.Zero));

            Vector128<ushort> intermHiX = Vector128.AsUInt16(Sse2.UnpackHigh(x, Vector128<byte>.Zero));

            Vector128<ushort> intermLoFrac = Vector128.AsUInt16(Sse2.UnpackLow(frac, Vector128<byte>.Zero));

            Vector128<ushort> intermHiFrac = Vector128.AsUInt16(Sse2.UnpackHigh(frac, Vector128<byte>.Zero));

            Vector128<ushort> loResult = FastScale_SSE2_Iu16vec8.StaticInvoke(intermLoX, intermLoFrac);

            Vector128<ushort> hiResult = FastScale_SSE2_Iu16vec8.StaticInvoke(intermHiX, intermHiFrac);

            // Packing the low half and then the high half restores the original byte order, and
            // since every lane is at most 255 the unsigned saturation never clips.
            return Sse2.PackUnsignedSaturate(Vector128.AsInt16(loResult), Vector128.AsInt16(hiResult));
        }
    }

    /// <summary>
    /// AVX2 form of the 16-bit formula over sixteen lanes; the same per-lane bounds keep it from
    /// wrapping.
    /// </summary>
    private readonly struct FastScale_AVX2_Iu16vec16 : IFastScale<Vector256<ushort>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector256<ushort> Invoke(Vector256<ushort> x, Vector256<ushort> frac) => StaticInvoke(x, frac);

        [MethodImpl(methodImplOptions)]
        public static Vector256<ushort> StaticInvoke(Vector256<ushort> x, Vector256<ushort> frac)
        {
            Vector256<ushort> gu_FastScaleRound = Vector256.Create((ushort)128);

            Vector256<ushort> temp = Avx2.Add(Avx2.MultiplyLow(x, frac), gu_FastScaleRound);

            Vector256<ushort> temp2 = Avx2.ShiftRightLogical(temp, 8);
            return Avx2.ShiftRightLogical(Avx2.Add(temp, temp2), 8);
        }
    }

    /// <summary>
    /// Thirty-two-byte version of the widen, scale and narrow sequence.
    /// </summary>
    private readonly struct FastScale_AVX2_Iu8vec32 : IFastScale<Vector256<byte>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector256<byte> Invoke(Vector256<byte> x, Vector256<byte> frac) => StaticInvoke(x, frac);

        [MethodImpl(methodImplOptions)]
        public static Vector256<byte> StaticInvoke(Vector256<byte> x, Vector256<byte> frac)
        {
            // AVX2 unpacks work inside each 128-bit half, so intermLoX holds bytes 0..7 and
            // 16..23, and intermHiX holds bytes 8..15 and 24..31.
            Vector256<ushort> intermLoX = Vector256.AsUInt16(Avx2.UnpackLow(x, Vector256<byte>.Zero));

            Vector256<ushort> intermHiX = Vector256.AsUInt16(Avx2.UnpackHigh(x, Vector256<byte>.Zero));

            Vector256<ushort> intermLoFrac = Vector256.AsUInt16(Avx2.UnpackLow(frac, Vector256<byte>.Zero));

            Vector256<ushort> intermHiFrac = Vector256.AsUInt16(Avx2.UnpackHigh(frac, Vector256<byte>.Zero));

            Vector256<ushort> loResult = FastScale_AVX2_Iu16vec16.StaticInvoke(intermLoX, intermLoFrac);

            Vector256<ushort> hiResult = FastScale_AVX2_Iu16vec16.StaticInvoke(intermHiX, intermHiFrac);

            // The pack also works per 128-bit half, low input then high input in each, which puts
            // bytes back as 0..15 and 16..31, so no cross-half fix-up is needed.
            return Avx2.PackUnsignedSaturate(Vector256.AsInt16(loResult), Vector256.AsInt16(hiResult));
        }
    }
    #endregion

    #region Premultiplication

    /// <summary>
    /// Builds, for four pixels, a multiplier whose B, G and R bytes all equal that pixel's alpha
    /// and whose alpha byte is 255.
    /// </summary>
    private readonly struct ExtractAlphaFrac_SSSE3 : IExtractAlphaFrac<Vector128<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector128<uint> Invoke(Vector128<uint> xmm_bgra_bgra_bgra_bgra) => StaticInvoke(xmm_bgra_bgra_bgra_bgra);

        [MethodImpl(methodImplOptions)]
        public static Vector128<uint> StaticInvoke(Vector128<uint> xmm_bgra_bgra_bgra_bgra)
        {
            // Indices 3, 7, 11 and 15 are the top byte of each little-endian 32-bit pixel, the
            // alpha in BGRA order, and each is copied into all four bytes of its own pixel.
            Vector128<byte> gu_ExtractAlphaShuffleVector = Vector128.Create(
                3, 3, 3, 3, 7, 7, 7, 7,
                11, 11, 11, 11, 15, 15, 15, (byte)15);

            // Setting the multiplier's alpha byte to 255 makes the following scale leave alpha as
            // it was, since scaling by 255/255 returns the input; alpha 100 gives 100.
            Vector128<uint> gu_MMXOpaqueMask = Vector128.Create(0xFF000000);

            return Sse2.Or(Vector128.AsUInt32(Ssse3.Shuffle(Vector128.AsByte(xmm_bgra_bgra_bgra_bgra), gu_ExtractAlphaShuffleVector)), gu_MMXOpaqueMask);
        }
    }

    /// <summary>
    /// Eight-pixel version of the alpha multiplier builder.
    /// </summary>
    private readonly struct ExtractAlphaFrac_AVX2 : IExtractAlphaFrac<Vector256<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector256<uint> Invoke(Vector256<uint> xmm_bgra_bgra_bgra_bgra) => StaticInvoke(xmm_bgra_bgra_bgra_bgra);

        [MethodImpl(methodImplOptions)]
        public static Vector256<uint> StaticInvoke(Vector256<uint> xmm_bgra_bgra_bgra_bgra)
        {
            // The byte shuffle cannot cross 128-bit halves, so the upper half repeats indices
            // 3..15, which there address bytes 19..31 of the whole vector.
            Vector256<byte> gu_ExtractAlphaShuffleVector = Vector256.Create(
                3, 3, 3, 3, 7, 7, 7, 7,
                11, 11, 11, 11, 15, 15, 15, 15,
                3, 3, 3, 3, 7, 7, 7, 7,
                11, 11, 11, 11, 15, 15, 15, (byte)15);

            Vector256<uint> gu_MMXOpaqueMask = Vector256.Create(0xFF000000);

            return Avx2.Or(Vector256.AsUInt32(Avx2.Shuffle(Vector256.AsByte(xmm_bgra_bgra_bgra_bgra), gu_ExtractAlphaShuffleVector)), gu_MMXOpaqueMask);
        }
    }

    /// <summary>
    /// Premultiplies one straight BGRA pixel by its alpha, treating B and R together in one 32-bit
    /// register and G on its own.
    /// </summary>
    private readonly struct PremultiplyBgra32_Scalar : IPremultiplyBgra32<uint>
    {
        [MethodImpl(methodImplOptions)]
        public uint Invoke(uint bgra32) => StaticInvoke(bgra32);

        [MethodImpl(methodImplOptions)]
        public static uint StaticInvoke(uint bgra32)
        {
            // Alpha is the top byte; it is put back unchanged in the result.
            uint a = bgra32 >> 24;

            // B sits in bits 0..7 and R in bits 16..23; each product is at most 65025 and fits its
            // own 16-bit slot, so the two products don't overlap.
            uint tempBr = (bgra32 & 0x00FF00FF) * a;
            // G stays at bit 8, so its product lands in bits 8..23.
            uint tempG = (bgra32 & 0x0000FF00) * a;
            // Same add-128-and-add-high-byte rounding as the fast scale, applied to both 16-bit
            // slots at once; the low slot stays below 65536, so nothing carries into R. For
            // 0x80FF0000 (alpha 128, R 255), tempBr is 0x7F800000, the sum is 0x807F0080, and
            // after the shift and mask R = 0x80.
            uint br = (tempBr + 0x00800080 + ((tempBr >> 8) & 0x00FF00FF)) >> 8 & 0x00FF00FF;
            // Same rounding for G; masking with 0x0000FF00 after the shift keeps just the scaled G
            // byte in its own position.
            uint g = (tempG + 0x00008000 + ((tempG >> 8) & 0x0000FF00)) >> 8 & 0x0000FF00;

            // The three fields use disjoint bits, so + acts as OR; the example above yields
            // 0x80800000.
            return (a << 24) + br + g;
        }
    }

    /// <summary>
    /// Premultiplies four pixels: build the alpha multiplier, then fast-scale every pixel byte by
    /// its matching multiplier byte.
    /// </summary>
    private readonly struct PremultiplyBgra32_SSSE3 : IPremultiplyBgra32<Vector128<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector128<uint> Invoke(Vector128<uint> xmm_bgra_bgra_bgra_bgra) => StaticInvoke(xmm_bgra_bgra_bgra_bgra);

        [MethodImpl(methodImplOptions)]
        public static Vector128<uint> StaticInvoke(Vector128<uint> xmm_bgra_bgra_bgra_bgra)
        {
            Vector128<uint> alphaFrac = ExtractAlphaFrac_SSSE3.StaticInvoke(xmm_bgra_bgra_bgra_bgra);
            return Vector128.AsUInt32(FastScale_SSE2_Iu8vec16.StaticInvoke(
                Vector128.AsByte(xmm_bgra_bgra_bgra_bgra),
                Vector128.AsByte(alphaFrac)));
        }
    }

    /// <summary>
    /// Eight-pixel premultiply using the same two steps as the SSSE3 version.
    /// </summary>
    private readonly struct PremultiplyBgra32_AVX2 : IPremultiplyBgra32<Vector256<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public Vector256<uint> Invoke(Vector256<uint> bgra32) => StaticInvoke(bgra32);

        [MethodImpl(methodImplOptions)]
        public static Vector256<uint> StaticInvoke(Vector256<uint> xmm_bgra_bgra_bgra_bgra)
        {
            Vector256<uint> alphaFrac = ExtractAlphaFrac_AVX2.StaticInvoke(xmm_bgra_bgra_bgra_bgra);
            return Vector256.AsUInt32(FastScale_AVX2_Iu8vec32.StaticInvoke(
                Vector256.AsByte(xmm_bgra_bgra_bgra_bgra),
                Vector256.AsByte(alphaFrac)));
        }
    }

    #endregion

    #region pbgra32 averaging primitives

    /// <summary>
    /// Loader that premultiplies as it reads, so kernels that only average can accept straight BGRA
    /// input.
    /// </summary>
    private readonly struct LoadAndPremultiplyBgra32_Scalar : ILoad<uint>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe uint Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe uint StaticInvoke(void* p) => PremultiplyBgra32_Scalar.StaticInvoke(Load32bpp_Scalar.StaticInvoke(p));
    }

    /// <summary>
    /// Vector loader that premultiplies four pixels right after loading them; the SSSE3 need comes
    /// from the shuffle in the alpha extraction.
    /// </summary>
    private readonly struct LoadAndPremultiplyBgra32_SSSE3 : ILoad<Vector128<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe Vector128<uint> Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe Vector128<uint> StaticInvoke(void* p) => PremultiplyBgra32_SSSE3.StaticInvoke(Load32bpp_SSE2.StaticInvoke(p));
    }

    /// <summary>
    /// Eight-pixel premultiplying loader used by the AVX2 straight-BGRA kernels.
    /// </summary>
    private readonly struct LoadAndPremultiplyBgra32_AVX2 : ILoad<Vector256<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe Vector256<uint> Invoke(void* p) => StaticInvoke(p);

        [MethodImpl(methodImplOptions)]
        public static unsafe Vector256<uint> StaticInvoke(void* p) => PremultiplyBgra32_AVX2.StaticInvoke(Load32bpp_AVX2.StaticInvoke(p));
    }

    /// <summary>
    /// Averages two pixels byte by byte with round-half-up, (a + b + 1) &gt;&gt; 1, the same
    /// rounding as the byte Average instructions in the vector kernels, so tail pixels computed
    /// here agree with the vector path.
    /// </summary>
    private readonly struct AveragePbgra32_Scalar : IAveragePbgra32<uint>
    {
        [MethodImpl(methodImplOptions)]
        public uint Invoke(uint pbgra0, uint pbgra1) => StaticInvoke(pbgra0, pbgra1);

        [MethodImpl(methodImplOptions)]
        public static uint StaticInvoke(uint pbgra0, uint pbgra1)
        {
            // A and G are masked and shifted right by one so their sums fit: A sums land in bits
            // 23..31 and G sums in bits 7..15 without meeting.
            uint ag = (pbgra0 & 0xFF00FF00) >> 1;
            uint br = pbgra0 & 0x00FF00FF;
            uint ag2 = (pbgra1 & 0xFF00FF00) >> 1;
            uint br2 = pbgra1 & 0x00FF00FF;
            // 0x00800080 adds one at bit 7 and at bit 23, the rounding unit for the halved G and
            // A; the mask then keeps floor((x + y + 1) / 2) in bits 8..15 and 24..31.
            uint newAg = (ag + ag2 + 0x00800080) & 0xFF00FF00;
            // B and R stay in place: each 9-bit slot holds sum plus one, and one right shift
            // halves both; B values 10 and 13 give (10 + 13 + 1) >> 1 = 12.
            uint newBr = (br + br2 + 0x00010001) >> 1 & 0x00FF00FF;
            return newAg | newBr;
        }
    }

    #endregion

    #region Low-level surface resizing

    /// <summary>
    /// Scalar half-size row kernel: each output is the cascaded average of a 2x2 source block, read
    /// through TLoadPbgra32 so one loop serves both input formats.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bpp32Extent_ScalarT<TLoadPbgra32> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<uint>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            var loader = default(TLoadPbgra32);
            // Second row of the pair, one byte stride below; nuint arithmetic keeps the stride in
            // bytes.
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);
            while (dstCount > 0)
            {
                uint p0 = loader.Invoke(pSrc0);
                uint p1 = loader.Invoke(pSrc0 + 1);
                uint p2 = loader.Invoke(pSrc1);
                uint p3 = loader.Invoke(pSrc1 + 1);

                // Vertical pairs first (left column, right column), then the two results; rounding
                // up at both stages means values 0, 1, 0, 0 give 1 rather than the exact mean
                // 0.25.
                uint p01 = AveragePbgra32_Scalar.StaticInvoke(p0, p2);
                uint p23 = AveragePbgra32_Scalar.StaticInvoke(p1, p3);
                uint p0123 = AveragePbgra32_Scalar.StaticInvoke(p01, p23);

                *pDst = p0123;
                ++pDst;
                // Each output consumes two source pixels from each of the two rows.
                pSrc0 += 2;
                pSrc1 += 2;
                --dstCount;
            }
        }
    }

    /// <summary>
    /// Half-size scalar extent for premultiplied input; also the tail handler of the SSSE3
    /// premultiplied extent.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Pbgra32Extent_Scalar : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv2Bpp32Extent_ScalarT<Load32bpp_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// Half-size scalar extent that premultiplies each pixel as it reads it; also the tail handler
    /// of the SSSE3 straight-BGRA extent.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_Scalar : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv2Bpp32Extent_ScalarT<LoadAndPremultiplyBgra32_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// 128-bit half-size row kernel: four outputs per iteration from eight pixels of each of the
    /// two rows, then any remainder goes to the leftover extent at the advanced pointers.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bpp32Extent_SSET<TLoadPbgra32, TResizeBoxFilterDiv2Bpp32LeftoverExtent> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<Vector128<uint>>
        where TResizeBoxFilterDiv2Bpp32LeftoverExtent : struct, IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            var loader = default(TLoadPbgra32);
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);

            // Runs only while four whole outputs remain, so loads never go beyond source column
            // 2*dstCount of the original call.
            while (dstCount >= 4)
            {
                Vector128<uint> xxlo = loader.Invoke(pSrc0);
                Vector128<uint> xxhi = loader.Invoke(pSrc0 + 4);
                Vector128<uint> yylo = loader.Invoke(pSrc1);
                Vector128<uint> yyhi = loader.Invoke(pSrc1 + 4);

                // Byte-wise vertical averages: xylo holds column averages c0..c3 and xyhi holds
                // c4..c7.
                Vector128<uint> xylo = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxlo), Vector128.AsByte(yylo)));
                Vector128<uint> xyhi = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxhi), Vector128.AsByte(yyhi)));

                // Shuffle control 0xD8 picks elements 0, 2, 1, 3, giving c0 c2 c1 c3 and c4 c6 c5
                // c7, with even columns in each low 64 bits and odd columns in each high 64 bits.
                xylo = Sse2.Shuffle(xylo, 0xD8);
                xyhi = Sse2.Shuffle(xyhi, 0xD8);

                // Joining the low 64-bit halves gives the even columns c0 c2 c4 c6, and joining
                // the high halves gives the odd columns c1 c3 c5 c7.
                Vector128<uint> stuffQWlo = Vector128.AsUInt32(Sse2.UnpackLow(Vector128.AsUInt64(xylo), Vector128.AsUInt64(xyhi)));
                Vector128<uint> stuffQWhi = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128.AsUInt64(xylo), Vector128.AsUInt64(xyhi)));

                // Averaging evens with odds gives output i as the average of c(2i) and c(2i+1),
                // completing the horizontal step.
                Vector128<uint> stuffQWFinal = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(stuffQWlo), Vector128.AsByte(stuffQWhi)));

                // Unaligned 16-byte store of four output pixels.
                Sse2.Store(pDst, stuffQWFinal);

                pDst += 4;
                pSrc0 += 8;
                pSrc1 += 8;
                dstCount -= 4;
            }

            // One to three outputs remain; the leftover extent starts from the current pSrc0 and
            // derives the second row again from cbSrcStride.
            if (dstCount > 0)
            {
                TResizeBoxFilterDiv2Bpp32LeftoverExtent leftoverExtent = default;
                leftoverExtent.Invoke(dstCount, pDst, pSrc0, cbSrcStride);
            }
        }
    }

    /// <summary>
    /// Middle slot for premultiplied half-size input: every operation it uses is SSE2, and the
    /// scalar extent handles the remainder.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Pbgra32Extent_SSSE3 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) =>
            ResizeBoxFilterDiv2Bpp32Extent_SSET<Load32bpp_SSE2, ResizeBoxFilterDiv2Pbgra32Extent_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// Middle slot for straight BGRA: premultiplies four pixels per load and ends with the
    /// premultiplying scalar extent.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_SSSE3 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) =>
            ResizeBoxFilterDiv2Bpp32Extent_SSET<LoadAndPremultiplyBgra32_SSSE3, ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }
    
    /// <summary>
    /// 256-bit half-size row kernel: eight outputs per iteration from sixteen pixels of each row,
    /// with any remainder passed on.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bpp32Extent_AVX2T<TLoadPbgra32, TResizeBoxFilterDiv2Bpp32LeftoverExtent> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<Vector256<uint>>
        where TResizeBoxFilterDiv2Bpp32LeftoverExtent : struct, IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            // Index list for a permutation that gathers the even-indexed elements into the low 128
            // bits and the odd ones into the high 128 bits.
            Vector256<uint> gu_ShuffleMask = Vector256.Create(0u, 2u, 4u, 6u, 1u, 3u, 5u, 7u);

            var loader = default(TLoadPbgra32);
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);

            // Eight whole outputs are needed per iteration; dstCount 13 runs this loop once, the
            // SSSE3 leftover extent once for four, and its scalar tail for the last one.
            while (dstCount >= 8)
            {
                Vector256<uint> xxlo = loader.Invoke(pSrc0);
                Vector256<uint> xxhi = loader.Invoke(pSrc0 + 8);
                Vector256<uint> yylo = loader.Invoke(pSrc1);
                Vector256<uint> yyhi = loader.Invoke(pSrc1 + 8);

                // Vertical averages: xylo holds columns c0..c7 and xyhi holds c8..c15.
                Vector256<uint> xylo = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxlo), Vector256.AsByte(yylo)));
                Vector256<uint> xyhi = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxhi), Vector256.AsByte(yyhi)));

                // PermuteVar8x32 crosses the 128-bit halves, giving c0 c2 c4 c6 | c1 c3 c5 c7 and
                // c8 c10 c12 c14 | c9 c11 c13 c15.
                xylo = Avx2.PermuteVar8x32(xylo, gu_ShuffleMask);
                xyhi = Avx2.PermuteVar8x32(xyhi, gu_ShuffleMask);

                // Control 0x20 takes the low halves of both, all even columns c0..c14, and 0x31
                // the high halves, all odd columns c1..c15.
                Vector256<uint> stuffQWlo = Avx2.Permute2x128(xylo, xyhi, 0x20);
                Vector256<uint> stuffQWhi = Avx2.Permute2x128(xylo, xyhi, 0x31);

                // Output i is the average of c(2i) and c(2i+1); the eight results go out in one
                // unaligned store.
                Vector256<uint> stuffQWFinal = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(stuffQWlo), Vector256.AsByte(stuffQWhi)));

                Avx.Store(pDst, stuffQWFinal);

                pDst += 8;
                pSrc0 += 16;
                pSrc1 += 16;
                dstCount -= 8;
            }

            // Up to seven outputs remain; the leftover extent may split them again into a
            // four-wide block and a scalar tail.
            if (dstCount > 0)
            {
                TResizeBoxFilterDiv2Bpp32LeftoverExtent leftoverExtent = default;
                leftoverExtent.Invoke(dstCount, pDst, pSrc0, cbSrcStride);
            }
        }
    }

    /// <summary>
    /// AVX2 slot for premultiplied input; its leftover is the SSSE3 extent, so the chain is
    /// 256-bit, then 128-bit, then scalar.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Pbgra32Extent_AVX2 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) =>
            ResizeBoxFilterDiv2Bpp32Extent_AVX2T<Load32bpp_AVX2, ResizeBoxFilterDiv2Pbgra32Extent_SSSE3>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// AVX2 slot for straight BGRA; the same chain, with premultiplying loaders at every level.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_AVX2 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) =>
            ResizeBoxFilterDiv2Bpp32Extent_AVX2T<LoadAndPremultiplyBgra32_AVX2, ResizeBoxFilterDiv2Bgra32ToPbgra32Extent_SSSE3>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// Scalar quarter-size row kernel: each output is the cascaded average of a 4x4 source block
    /// taken from four consecutive rows.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bpp32Extent_ScalarT<TLoadPbgra32> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<uint>
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            var loader = default(TLoadPbgra32);
            // Block rows 1 to 3 are reached by one, two and three byte strides from pSrc0.
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);
            var pSrc2 = (uint*)((nuint)pSrc0 + 2 * cbSrcStride);
            var pSrc3 = (uint*)((nuint)pSrc0 + 3 * cbSrcStride);

            while (dstCount > 0)
            {
                // Sixteen reads per output, where pRC is row R, column C of the block.
                uint p00 = loader.Invoke(pSrc0);
                uint p01 = loader.Invoke(pSrc0 + 1);
                uint p02 = loader.Invoke(pSrc0 + 2);
                uint p03 = loader.Invoke(pSrc0 + 3);

                uint p10 = loader.Invoke(pSrc1);
                uint p11 = loader.Invoke(pSrc1 + 1);
                uint p12 = loader.Invoke(pSrc1 + 2);
                uint p13 = loader.Invoke(pSrc1 + 3);

                uint p20 = loader.Invoke(pSrc2);
                uint p21 = loader.Invoke(pSrc2 + 1);
                uint p22 = loader.Invoke(pSrc2 + 2);
                uint p23 = loader.Invoke(pSrc2 + 3);

                uint p30 = loader.Invoke(pSrc3);
                uint p31 = loader.Invoke(pSrc3 + 1);
                uint p32 = loader.Invoke(pSrc3 + 2);
                uint p33 = loader.Invoke(pSrc3 + 3);

                // First vertical stage: rows 0 and 1, and rows 2 and 3, in each of the four
                // columns.
                uint p0010 = AveragePbgra32_Scalar.StaticInvoke(p00, p10);
                uint p0111 = AveragePbgra32_Scalar.StaticInvoke(p01, p11);
                uint p0212 = AveragePbgra32_Scalar.StaticInvoke(p02, p12);
                uint p0313 = AveragePbgra32_Scalar.StaticInvoke(p03, p13);
                uint p2030 = AveragePbgra32_Scalar.StaticInvoke(p20, p30);
                uint p2131 = AveragePbgra32_Scalar.StaticInvoke(p21, p31);
                uint p2232 = AveragePbgra32_Scalar.StaticInvoke(p22, p32);
                uint p2333 = AveragePbgra32_Scalar.StaticInvoke(p23, p33);

                // Combines the two row-pair results into one vertical average per column.
                uint p0010_2030 = AveragePbgra32_Scalar.StaticInvoke(p0010, p2030);
                uint p0111_2131 = AveragePbgra32_Scalar.StaticInvoke(p0111, p2131);
                uint p0212_2232 = AveragePbgra32_Scalar.StaticInvoke(p0212, p2232);
                uint p0313_2333 = AveragePbgra32_Scalar.StaticInvoke(p0313, p2333);

                // Horizontal stage: columns 0 and 1, columns 2 and 3, then both; like the vector
                // kernels, this averages rows before columns.
                uint pLeft = AveragePbgra32_Scalar.StaticInvoke(p0010_2030, p0111_2131);
                uint pRight = AveragePbgra32_Scalar.StaticInvoke(p0212_2232, p0313_2333);
                uint p0123 = AveragePbgra32_Scalar.StaticInvoke(pLeft, pRight);

                *pDst = p0123;
                ++pDst;

                // Each output consumes four source pixels from each of the four rows.
                pSrc0 += 4;
                pSrc1 += 4;
                pSrc2 += 4;
                pSrc3 += 4;

                --dstCount;
            }
        }
    }

    /// <summary>
    /// Quarter-size scalar extent for premultiplied input; tail handler of the SSE2 premultiplied
    /// extent.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Pbgra32Extent_Scalar : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_ScalarT<Load32bpp_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// Quarter-size scalar extent that premultiplies as it reads; tail handler of the SSSE3
    /// straight-BGRA extent.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_Scalar : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_ScalarT<LoadAndPremultiplyBgra32_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// Contract for rearranging four vectors of 32-bit elements into four outputs, so that later
    /// byte averages can combine neighbouring columns lane by lane.
    /// </summary>
    private interface ITransposeIu32vecN<T>
        where T : unmanaged
    {
        void Invoke(T srcRow0, T srcRow1, T srcRow2, T srcRow3, out T dstRow0, out T dstRow1, out T dstRow2, out T dstRow3);
    }

    /// <summary>
    /// Standard 4x4 transpose of 32-bit elements: with input rows a, b, c, d, output row k is ak bk
    /// ck dk.
    /// </summary>
    private readonly struct TransposeIu32vec4_SSE2 : ITransposeIu32vecN<Vector128<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public void Invoke(
            Vector128<uint> srcRow0,
            Vector128<uint> srcRow1,
            Vector128<uint> srcRow2,
            Vector128<uint> srcRow3,
            out Vector128<uint> dstRow0,
            out Vector128<uint> dstRow1,
            out Vector128<uint> dstRow2,
            out Vector128<uint> dstRow3) => StaticInvoke(
                srcRow0,
                srcRow1,
                srcRow2,
                srcRow3,
                out dstRow0,
                out dstRow1,
                out dstRow2,
                out dstRow3);

        [MethodImpl(methodImplOptions)]
        public static void StaticInvoke(
            Vector128<uint> srcRow0,
            Vector128<uint> srcRow1,
            Vector128<uint> srcRow2,
            Vector128<uint> srcRow3,
            out Vector128<uint> dstRow0,
            out Vector128<uint> dstRow1,
            out Vector128<uint> dstRow2,
            out Vector128<uint> dstRow3)
        {
            // 32-bit interleaves: pLo = a0 b0 a1 b1 and qLo = c0 d0 c1 d1, while the High versions
            // hold elements 2 and 3.
            Vector128<uint> pLo = Sse2.UnpackLow(srcRow0, srcRow1);
            Vector128<uint> qLo = Sse2.UnpackLow(srcRow2, srcRow3);

            Vector128<uint> pHi = Sse2.UnpackHigh(srcRow0, srcRow1);
            Vector128<uint> qHi = Sse2.UnpackHigh(srcRow2, srcRow3);

            // 64-bit interleaves finish the transpose: dstRow0 = a0 b0 c0 d0 through dstRow3 = a3
            // b3 c3 d3.
            dstRow0 = Vector128.AsUInt32(Sse2.UnpackLow(Vector128.AsUInt64(pLo), Vector128.AsUInt64(qLo)));
            dstRow1 = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128.AsUInt64(pLo), Vector128.AsUInt64(qLo)));
            dstRow2 = Vector128.AsUInt32(Sse2.UnpackLow(Vector128.AsUInt64(pHi), Vector128.AsUInt64(qHi)));
            dstRow3 = Vector128.AsUInt32(Sse2.UnpackHigh(Vector128.AsUInt64(pHi), Vector128.AsUInt64(qHi)));
        }
    }

    /// <summary>
    /// With a, b, c, d read as one 32-element sequence, lane j of output row k is the element at
    /// index 4j + k; this is an interleave rather than a full transpose.
    /// </summary>
    private readonly struct TransposeIu32vec8_AVX2 : ITransposeIu32vecN<Vector256<uint>>
    {
        [MethodImpl(methodImplOptions)]
        public void Invoke(
            Vector256<uint> srcRow0,
            Vector256<uint> srcRow1,
            Vector256<uint> srcRow2,
            Vector256<uint> srcRow3,
            out Vector256<uint> dstRow0,
            out Vector256<uint> dstRow1,
            out Vector256<uint> dstRow2,
            out Vector256<uint> dstRow3) => StaticInvoke(
                srcRow0,
                srcRow1,
                srcRow2,
                srcRow3,
                out dstRow0,
                out dstRow1,
                out dstRow2,
                out dstRow3);

        [MethodImpl(methodImplOptions)]
        public static void StaticInvoke(
            Vector256<uint> srcRow0,
            Vector256<uint> srcRow1,
            Vector256<uint> srcRow2,
            Vector256<uint> srcRow3,
            out Vector256<uint> dstRow0,
            out Vector256<uint> dstRow1,
            out Vector256<uint> dstRow2,
            out Vector256<uint> dstRow3)
        {
            // Exchanges 128-bit halves: pLo = a0..a3 c0..c3, pHi = a4..a7 c4..c7, qLo = b0..b3
            // d0..d3, qHi = b4..b7 d4..d7.
            Vector256<uint> pLo = Avx2.Permute2x128(srcRow0, srcRow2, 0x20);
            Vector256<uint> pHi = Avx2.Permute2x128(srcRow0, srcRow2, 0x31);
            Vector256<uint> qLo = Avx2.Permute2x128(srcRow1, srcRow3, 0x20);
            Vector256<uint> qHi = Avx2.Permute2x128(srcRow1, srcRow3, 0x31);

            // Per-half 32-bit interleaves: pqll = a0 a4 a1 a5 | c0 c4 c1 c5, pqhl is the same for
            // b and d, and the High versions hold elements 2, 6, 3 and 7.
            Vector256<uint> pqll = Avx2.UnpackLow(pLo, pHi);
            Vector256<uint> pqhl = Avx2.UnpackLow(qLo, qHi);
            Vector256<uint> pqlh = Avx2.UnpackHigh(pLo, pHi);
            Vector256<uint> pqhh = Avx2.UnpackHigh(qLo, qHi);

            // Per-half 64-bit interleaves give dstRow0 = a0 a4 b0 b4 | c0 c4 d0 d4, and rows 1 to
            // 3 follow the same pattern for elements 1/5, 2/6 and 3/7.
            dstRow0 = Vector256.AsUInt32(Avx2.UnpackLow(Vector256.AsUInt64(pqll), Vector256.AsUInt64(pqhl)));
            dstRow1 = Vector256.AsUInt32(Avx2.UnpackHigh(Vector256.AsUInt64(pqll), Vector256.AsUInt64(pqhl)));
            dstRow2 = Vector256.AsUInt32(Avx2.UnpackLow(Vector256.AsUInt64(pqlh), Vector256.AsUInt64(pqhh)));
            dstRow3 = Vector256.AsUInt32(Avx2.UnpackHigh(Vector256.AsUInt64(pqlh), Vector256.AsUInt64(pqhh)));
        }
    }

    /// <summary>
    /// 128-bit quarter-size kernel: four outputs per iteration from sixteen pixels of each of four
    /// rows, with any remainder handed on.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bpp32Extent_SSE2T<TLoadPbgra32, TResizeBoxFilterDiv4Bpp32LeftoverExtent> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<Vector128<uint>>
        where TResizeBoxFilterDiv4Bpp32LeftoverExtent : struct, IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            var loader = default(TLoadPbgra32);
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);
            var pSrc2 = (uint*)((nuint)pSrc0 + 2 * cbSrcStride);
            var pSrc3 = (uint*)((nuint)pSrc0 + 3 * cbSrcStride);

            // Runs only while four whole outputs remain, so each iteration reads exactly the
            // sixteen columns its four outputs cover.
            while (dstCount >= 4)
            {
                // Each row loads four vectors: lo holds columns 0..3, mid 4..7, hi 8..11 and the
                // last one 12..15 of the block.
                Vector128<uint> xxxlo = loader.Invoke(pSrc0 + 0 * 4);
                Vector128<uint> xxxmid = loader.Invoke(pSrc0 + 1 * 4);
                Vector128<uint> xxxhi = loader.Invoke(pSrc0 + 2 * 4);
                Vector128<uint> xxxh00 = loader.Invoke(pSrc0 + 3 * 4);
                Vector128<uint> yyylo = loader.Invoke(pSrc1 + 0 * 4);
                Vector128<uint> yyymid = loader.Invoke(pSrc1 + 1 * 4);
                Vector128<uint> yyyhi = loader.Invoke(pSrc1 + 2 * 4);
                Vector128<uint> yyyh11 = loader.Invoke(pSrc1 + 3 * 4);
                Vector128<uint> zzzlo = loader.Invoke(pSrc2 + 0 * 4);
                Vector128<uint> zzzmid = loader.Invoke(pSrc2 + 1 * 4);
                Vector128<uint> zzzhi = loader.Invoke(pSrc2 + 2 * 4);
                Vector128<uint> zzzh22 = loader.Invoke(pSrc2 + 3 * 4);
                Vector128<uint> wwwlo = loader.Invoke(pSrc3 + 0 * 4);
                Vector128<uint> wwwmid = loader.Invoke(pSrc3 + 1 * 4);
                Vector128<uint> wwwhi = loader.Invoke(pSrc3 + 2 * 4);
                Vector128<uint> wwwh33 = loader.Invoke(pSrc3 + 3 * 4);

                // Rows 0 and 1 (x, y) and rows 2 and 3 (z, w) are averaged byte-wise at each
                // vector position.
                Vector128<uint> xylo = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxxlo), Vector128.AsByte(yyylo)));
                Vector128<uint> xymid = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxxmid), Vector128.AsByte(yyymid)));
                Vector128<uint> xyhi = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxxhi), Vector128.AsByte(yyyhi)));
                Vector128<uint> xyh0 = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xxxh00), Vector128.AsByte(yyyh11)));
                Vector128<uint> zwlo = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(zzzlo), Vector128.AsByte(wwwlo)));
                Vector128<uint> zwmid = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(zzzmid), Vector128.AsByte(wwwmid)));
                Vector128<uint> zwhi = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(zzzhi), Vector128.AsByte(wwwhi)));
                Vector128<uint> zwh1 = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(zzzh22), Vector128.AsByte(wwwh33)));

                // Combining the pairs gives vertical averages v0..v15, spread in order over
                // xyzwlo, xyzwmid, xyzwhi and xyzwh.
                Vector128<uint> xyzwlo = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xylo), Vector128.AsByte(zwlo)));
                Vector128<uint> xyzwmid = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xymid), Vector128.AsByte(zwmid)));
                Vector128<uint> xyzwhi = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xyhi), Vector128.AsByte(zwhi)));
                Vector128<uint> xyzwh = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(xyh0), Vector128.AsByte(zwh1)));

                // The transpose turns v0..v15 into tr0 = v0 v4 v8 v12, tr1 = v1 v5 v9 v13 and so
                // on, so lane i of trk holds column 4i + k.
                ResizeBoxFilterKernels.TransposeIu32vec4_SSE2.StaticInvoke(
                    xyzwlo,
                    xyzwmid,
                    xyzwhi,
                    xyzwh,
                    out Vector128<uint> tr0,
                    out Vector128<uint> tr1,
                    out Vector128<uint> tr2,
                    out Vector128<uint> tr3);

                // Averaging tr0 with tr1, tr2 with tr3, and then the two results makes lane i the
                // average of columns 4i..4i+3, which is output i.
                Vector128<uint> stuffQW0 = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(tr0), Vector128.AsByte(tr1)));
                Vector128<uint> stuffQW1 = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(tr2), Vector128.AsByte(tr3)));
                Vector128<uint> stuffQWFinal = Vector128.AsUInt32(Sse2.Average(Vector128.AsByte(stuffQW0), Vector128.AsByte(stuffQW1)));

                Sse2.Store(pDst, stuffQWFinal);

                pDst += 4;
                // Each output consumes four source pixels per row, so each iteration advances
                // sixteen.
                pSrc0 += 16;
                pSrc1 += 16;
                pSrc2 += 16;
                pSrc3 += 16;
                dstCount -= 4;
            }

            // One to three remaining outputs go to the leftover extent at the advanced pointers.
            if (dstCount > 0)
            {
                TResizeBoxFilterDiv4Bpp32LeftoverExtent leftoverExtent = default;
                leftoverExtent.Invoke(dstCount, pDst, pSrc0, cbSrcStride);
            }
        }
    }

    /// <summary>
    /// SSE2 premultiplied quarter-size extent with a scalar tail; the public quarter-size dispatch
    /// selects it through its SSSE3 flag.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Pbgra32Extent_SSE2 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_SSE2T<Load32bpp_SSE2, ResizeBoxFilterDiv4Pbgra32Extent_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// SSSE3 straight-BGRA quarter-size extent: premultiplying loads, the same averaging and
    /// transpose, then a premultiplying scalar tail.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_SSSE3 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_SSE2T<LoadAndPremultiplyBgra32_SSSE3, ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_Scalar>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// 256-bit quarter-size kernel: eight outputs per iteration from thirty-two pixels of each of
    /// four rows.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bpp32Extent_AVX2<TLoadPbgra32, TResizeBoxFilterDiv4Bpp32LeftoverExtent> : IResizeBoxFilterBpp32Extent
        where TLoadPbgra32 : struct, ILoad<Vector256<uint>>
        where TResizeBoxFilterDiv4Bpp32LeftoverExtent : struct, IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride)
        {
            var loader = default(TLoadPbgra32);
            var pSrc1 = (uint*)((nuint)pSrc0 + cbSrcStride);
            var pSrc2 = (uint*)((nuint)pSrc0 + 2 * cbSrcStride);
            var pSrc3 = (uint*)((nuint)pSrc0 + 3 * cbSrcStride);

            // Needs eight whole outputs; dstCount 14 runs once here, once in the 128-bit leftover
            // extent for four, and twice in its scalar tail.
            while (dstCount >= 8)
            {
                // Vector position lo covers columns 0..7, mid 8..15, hi 16..23 and the last one
                // 24..31 of the block.
                Vector256<uint> xxxlo = loader.Invoke(pSrc0 + 0 * 8);
                Vector256<uint> xxxmid = loader.Invoke(pSrc0 + 1 * 8);
                Vector256<uint> xxxhi = loader.Invoke(pSrc0 + 2 * 8);
                Vector256<uint> xxxh00 = loader.Invoke(pSrc0 + 3 * 8);
                Vector256<uint> yyylo = loader.Invoke(pSrc1 + 0 * 8);
                Vector256<uint> yyymid = loader.Invoke(pSrc1 + 1 * 8);
                Vector256<uint> yyyhi = loader.Invoke(pSrc1 + 2 * 8);
                Vector256<uint> yyyh11 = loader.Invoke(pSrc1 + 3 * 8);
                Vector256<uint> zzzlo = loader.Invoke(pSrc2 + 0 * 8);
                Vector256<uint> zzzmid = loader.Invoke(pSrc2 + 1 * 8);
                Vector256<uint> zzzhi = loader.Invoke(pSrc2 + 2 * 8);
                Vector256<uint> zzzh22 = loader.Invoke(pSrc2 + 3 * 8);
                Vector256<uint> wwwlo = loader.Invoke(pSrc3 + 0 * 8);
                Vector256<uint> wwwmid = loader.Invoke(pSrc3 + 1 * 8);
                Vector256<uint> wwwhi = loader.Invoke(pSrc3 + 2 * 8);
                Vector256<uint> wwwh33 = loader.Invoke(pSrc3 + 3 * 8);

                // Same two-stage vertical averaging as the 128-bit kernel, with eight columns per
                // vector.
                Vector256<uint> xylo = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxxlo), Vector256.AsByte(yyylo)));
                Vector256<uint> xymid = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxxmid), Vector256.AsByte(yyymid)));
                Vector256<uint> xyhi = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxxhi), Vector256.AsByte(yyyhi)));
                Vector256<uint> xyh0 = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xxxh00), Vector256.AsByte(yyyh11)));
                Vector256<uint> zwlo = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(zzzlo), Vector256.AsByte(wwwlo)));
                Vector256<uint> zwmid = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(zzzmid), Vector256.AsByte(wwwmid)));
                Vector256<uint> zwhi = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(zzzhi), Vector256.AsByte(wwwhi)));
                Vector256<uint> zwh1 = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(zzzh22), Vector256.AsByte(wwwh33)));

                Vector256<uint> xyzwlo = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xylo), Vector256.AsByte(zwlo)));
                Vector256<uint> xyzwmid = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xymid), Vector256.AsByte(zwmid)));
                Vector256<uint> xyzwhi = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xyhi), Vector256.AsByte(zwhi)));
                Vector256<uint> xyzwh = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(xyh0), Vector256.AsByte(zwh1)));

                // With this interleave, lane i of trk holds column 4i + k of the 32-column block,
                // which is the layout the following averages need.
                TransposeIu32vec8_AVX2.StaticInvoke(
                    xyzwlo,
                    xyzwmid,
                    xyzwhi,
                    xyzwh,
                    out Vector256<uint> tr0,
                    out Vector256<uint> tr1,
                    out Vector256<uint> tr2,
                    out Vector256<uint> tr3);

                // Lane i becomes the average of columns 4i..4i+3, giving eight outputs for one
                // unaligned store.
                Vector256<uint> stuffQW0 = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(tr0), Vector256.AsByte(tr1)));
                Vector256<uint> stuffQW1 = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(tr2), Vector256.AsByte(tr3)));
                Vector256<uint> stuffQWFinal = Vector256.AsUInt32(Avx2.Average(Vector256.AsByte(stuffQW0), Vector256.AsByte(stuffQW1)));

                Avx.Store(pDst, stuffQWFinal);

                pDst += 8;
                pSrc0 += 32;
                pSrc1 += 32;
                pSrc2 += 32;
                pSrc3 += 32;
                dstCount -= 8;
            }

            // Up to seven remaining outputs go to the 128-bit leftover extent, which handles
            // blocks of four and passes on the rest.
            if (dstCount > 0)
            {
                TResizeBoxFilterDiv4Bpp32LeftoverExtent leftoverExtent = default;
                leftoverExtent.Invoke(dstCount, pDst, pSrc0, cbSrcStride);
            }
        }
    }

    /// <summary>
    /// AVX2 premultiplied quarter-size extent; its tail goes to the SSE2 extent and then to scalar.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Pbgra32Extent_AVX2 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_AVX2<Load32bpp_AVX2, ResizeBoxFilterDiv4Pbgra32Extent_SSE2>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    /// <summary>
    /// AVX2 straight-BGRA quarter-size extent; its tail goes to the SSSE3 premultiplying extent and
    /// then to the premultiplying scalar one.
    /// </summary>
    private readonly struct ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_AVX2 : IResizeBoxFilterBpp32Extent
    {
        [MethodImpl(methodImplOptions)]
        public unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);

        [MethodImpl(methodImplOptions)]
        public static unsafe void StaticInvoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride) => ResizeBoxFilterDiv4Bpp32Extent_AVX2<LoadAndPremultiplyBgra32_AVX2, ResizeBoxFilterDiv4Bgra32ToPbgra32Extent_SSSE3>.StaticInvoke(dstCount, pDst, pSrc0, cbSrcStride);
    }

    #endregion

    #region Primitive interfaces

    /// <summary>
    /// Byte-wise average of two premultiplied pixel values of type T.
    /// </summary>
    private interface IAveragePbgra32<T>
        where T : unmanaged
    {
        T Invoke(T pbgra0, T pbgra1);
    }

    /// <summary>
    /// Turns pixels into per-byte multipliers taken from their alpha, in the form a fast scale
    /// consumes.
    /// </summary>
    private interface IExtractAlphaFrac<T>
        where T : unmanaged
    {
        T Invoke(T xmm_bgra_bgra_bgra_bgra);
    }

    /// <summary>
    /// Scales each element of x by frac/255 with rounding.
    /// </summary>
    private interface IFastScale<T>
        where T : unmanaged
    {
        T Invoke(T x, T frac);
    }

    /// <summary>
    /// Reads a T from p; an implementation may also convert the pixel format as it reads.
    /// </summary>
    private interface ILoad<T>
        where T : unmanaged
    {
        unsafe T Invoke(void* p);
    }

    /// <summary>
    /// Converts straight BGRA values to premultiplied ones.
    /// </summary>
    private interface IPremultiplyBgra32<T>
        where T : unmanaged
    {
        T Invoke(T bgra32);
    }

    /// <summary>
    /// Row kernel contract: writes dstCount outputs at pDst from source rows starting at pSrc0,
    /// with further rows cbSrcStride bytes apart; the number of rows and columns read per output
    /// depends on the kernel.
    /// </summary>
    private interface IResizeBoxFilterBpp32Extent
    {
        unsafe void Invoke(uint dstCount, uint* pDst, uint* pSrc0, uint cbSrcStride);
    }

    #endregion
}
