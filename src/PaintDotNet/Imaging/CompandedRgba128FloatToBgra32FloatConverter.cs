/*
 * Converts 128-bit float RGBA pixels to BGRA32 bytes one row at a time. Each row is copied from
 * the source into a pooled scratch row. Each float is then scaled by 255, rounded and clamped to
 * 0..255, and written directly into the destination row, whose channel order is swapped in place
 * last. The float-to-byte routine keeps element positions, so that final swap is what yields BGRA
 * order. No transfer curve is applied, and 1.0 maps to 255.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using C = PaintDotNet.Rendering.PixelKernels;

namespace PaintDotNet.Imaging;

internal sealed class CompandedRgba128FloatToBgra32FloatConverter
    : BitmapSourceBase<ColorBgra32>
{
    /// <summary>
    /// Reference from CreateRefT, released in Dispose.
    /// </summary>
    private IBitmapSource<ColorRgba128Float> source;

    public CompandedRgba128FloatToBgra32FloatConverter(IBitmapSource<ColorRgba128Float> source)
        : base(source.Size)
    {
        this.source = source.CreateRefT();

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        PaintDotNet.DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The scratch row holds dst.Width float pixels and is reused for every row. Only the floats
    /// pass through it; the bytes are written straight into dst.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
    {
        var srcRect = new RectInt32(srcOffset, dst.Size);
        using var temporaryRow = RegionPtrPool.Shared.Use<ColorRgba128Float>(srcRect.Width, 1, AllocationOptions.Default);
        var tempPtrRegion = temporaryRow.Region;

        for (int y = 0; y < dst.Height; ++y)
        {
            int sy = y + srcOffset.Y;

            source.CopyPixels(
                tempPtrRegion,
                new Point2Int32(srcRect.X, sy));

            // Each pixel is 4 floats and 4 bytes, so both extents are dst.Width * 4 long.
            ConvertNormalizedFloatsToBytes(
                dst.Rows[y].Extent.Cast<byte>(),
                tempPtrRegion.Row0.Extent.Cast<float>());

            // This runs after the byte conversion because it reorders the finished bytes in place
            // in the destination row.
            C.ConvertXyzw32ToZyxw32Extent(
                dst.Rows[y].Extent.Cast<uint>(),
                dst.Rows[y].Extent.Cast<uint>());
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe void ConvertNormalizedFloatsToBytes(ExtentPtr<byte> dst, ExtentPtr<float> src)
    {
        if (dst.Length != src.Length)
        {
            ExceptionUtil.ThrowArgumentException(message: "dst.Length must equal src.Length", paramName: nameof(dst));
        }

        ConvertNormalizedFloatsToBytes(dst.Ptr, src.Ptr, dst.Length);
    }

    private static unsafe void ConvertNormalizedFloatsToBytes(byte* pDst, float* pSrc, nint length)
    {
        if (Vector256.IsHardwareAccelerated)
        {
            // Each pass turns 32 floats, held in four 8-lane vectors, into 32 bytes.
            while (length >= 32)
            {
                var s0_f32 = Vector256.Load(pSrc);
                var s1_f32 = Vector256.Load(pSrc + 8);
                var s2_f32 = Vector256.Load(pSrc + 16);
                var s3_f32 = Vector256.Load(pSrc + 24);

                // Each lane computes min(255, max(0, 255*x + 0.5)), and the uint conversion
                // truncates it, which rounds to nearest. For example, 0.5 → 128, 1.2 → 306.5 →
                // 255, and -0.1 → 0. Clamping first keeps every value within a byte, so the two
                // narrowing steps lose nothing.
                var d0_f32 = Vector256.Min(Vector256.Create(255.0f), Vector256.Max(Vector256<float>.Zero, Vector256.Add(Vector256.Create(0.5f), Vector256.Multiply(Vector256.Create(255.0f), s0_f32))));
                var d1_f32 = Vector256.Min(Vector256.Create(255.0f), Vector256.Max(Vector256<float>.Zero, Vector256.Add(Vector256.Create(0.5f), Vector256.Multiply(Vector256.Create(255.0f), s1_f32))));
                var d2_f32 = Vector256.Min(Vector256.Create(255.0f), Vector256.Max(Vector256<float>.Zero, Vector256.Add(Vector256.Create(0.5f), Vector256.Multiply(Vector256.Create(255.0f), s2_f32))));
                var d3_f32 = Vector256.Min(Vector256.Create(255.0f), Vector256.Max(Vector256<float>.Zero, Vector256.Add(Vector256.Create(0.5f), Vector256.Multiply(Vector256.Create(255.0f), s3_f32))));

                var du0_u32 = Vector256.ConvertToUInt32(d0_f32);
                var du1_u32 = Vector256.ConvertToUInt32(d1_f32);
                var du2_u32 = Vector256.ConvertToUInt32(d2_f32);
                var du3_u32 = Vector256.ConvertToUInt32(d3_f32);

                // Narrow puts its first argument's lanes first, so the 32 bytes stay in source
                // order.
                var d01_u16 = Vector256.Narrow(du0_u32, du1_u32);
                var d23_u16 = Vector256.Narrow(du2_u32, du3_u32);

                var d0123_u8 = Vector256.Narrow(d01_u16, d23_u16);

                Vector256.Store(d0123_u8, pDst);

                pDst += 32;
                pSrc += 32;
                length -= 32;
            }
        }

        // This path has no acceleration check and takes what the wide path left, or the whole row
        // when 256-bit vectors are unavailable. For example, 40 floats with 256-bit support go 32
        // in the wide path, none here, and 8 in the scalar loop.
        if (length >= 16)
        {
            while (length >= 16)
            {
                var s0_f32 = Vector128.Load(pSrc);
                var s1_f32 = Vector128.Load(pSrc + 4);
                var s2_f32 = Vector128.Load(pSrc + 8);
                var s3_f32 = Vector128.Load(pSrc + 12);

                var d0_f32 = Vector128.Min(Vector128.Create(255.0f), Vector128.Max(Vector128<float>.Zero, Vector128.Add(Vector128.Create(0.5f), Vector128.Multiply(Vector128.Create(255.0f), s0_f32))));
                var d1_f32 = Vector128.Min(Vector128.Create(255.0f), Vector128.Max(Vector128<float>.Zero, Vector128.Add(Vector128.Create(0.5f), Vector128.Multiply(Vector128.Create(255.0f), s1_f32))));
                var d2_f32 = Vector128.Min(Vector128.Create(255.0f), Vector128.Max(Vector128<float>.Zero, Vector128.Add(Vector128.Create(0.5f), Vector128.Multiply(Vector128.Create(255.0f), s2_f32))));
                var d3_f32 = Vector128.Min(Vector128.Create(255.0f), Vector128.Max(Vector128<float>.Zero, Vector128.Add(Vector128.Create(0.5f), Vector128.Multiply(Vector128.Create(255.0f), s3_f32))));

                var du0_u32 = Vector128.ConvertToUInt32(d0_f32);
                var du1_u32 = Vector128.ConvertToUInt32(d1_f32);
                var du2_u32 = Vector128.ConvertToUInt32(d2_f32);
                var du3_u32 = Vector128.ConvertToUInt32(d3_f32);

                var d01_u16 = Vector128.Narrow(du0_u32, du1_u32);
                var d23_u16 = Vector128.Narrow(du2_u32, du3_u32);

                var d0123_u8 = Vector128.Narrow(d01_u16, d23_u16);

                Vector128.Store(d0123_u8, pDst);

                pDst += 16;
                pSrc += 16;
                length -= 16;
            }
        }

        // Uses the same rounding as the vector paths, with the cast truncating the clamped value;
        // for example, 0.2 gives 51.5 and becomes 51.
        while (length > 0)
        {
            float src = *pSrc;
            float normal = (src * 255.0f) + 0.5f;
            float clamped = Math.Clamp(normal, 0.0f, 255.0f);
            byte dstByte = (byte)(clamped);

            *pDst = dstByte;

            ++pDst;
            ++pSrc;
            --length;
        }
    }
}
