/*
 * Converts a BGRA32 bitmap source into 128-bit float RGBA pixels by scaling each 8-bit channel to
 * value/255, with no transfer curve applied, so 255 becomes 1.0 and 0 stays 0. OnCopyPixels works
 * one row at a time. It pulls the source bytes into a pooled scratch row, swaps the channel order
 * in place, then widens the bytes into the destination floats. The byte-to-float routine maps byte
 * i to float i, so any channel reordering has to happen before it.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using C = PaintDotNet.Rendering.PixelKernels;

namespace PaintDotNet.Imaging;

internal sealed class Bgra32ToCompandedRgba128FloatConverter
    : BitmapSourceBase<ColorRgba128Float>
{
    /// <summary>
    /// Reference taken with CreateRefT in the constructor and released through DisposableUtil.Free
    /// in Dispose.
    /// </summary>
    private IBitmapSource<ColorBgra32> source;

    public Bgra32ToCompandedRgba128FloatConverter(IBitmapSource<ColorBgra32> source)
        : base(source.Size)
    {
        this.source = source.CreateRefT();

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The requested area is dst.Size placed at srcOffset in the source. The scratch row holds
    /// exactly dst.Width BGRA32 pixels and is reused for every row, so memory use stays at one row
    /// whatever the height.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        var srcRect = new RectInt32(srcOffset, dst.Size);
        using var temporaryRow = RegionPtrPool.Shared.Use<ColorBgra32>(srcRect.Width, 1, AllocationOptions.Default);
        var tempPtrRegion = temporaryRow.Region;

        for (int y = 0; y < dst.Height; ++y)
        {
            // Source row for destination row y; for example, with srcOffset.Y of 5, row 0 reads
            // source row 5.
            int sy = y + srcOffset.Y;

            source.CopyPixels(
                tempPtrRegion,
                new Point2Int32(srcRect.X, sy));

            // The same extent is passed as source and destination, so the reorder happens inside
            // the scratch row. It must come before the float conversion, which keeps byte
            // positions.
            C.ConvertXyzw32ToZyxw32Extent(
                tempPtrRegion.Row0.Extent.Cast<uint>(),
                tempPtrRegion.Row0.Extent.Cast<uint>());

            // Each pixel is 4 bytes and 4 floats, so both extents hold dst.Width * 4 elements (10
            // pixels give 40), and the wrapper's length check passes.
            ConvertBytesToNormalizedFloats(
                dst.Rows[y].Extent.Cast<float>(),
                tempPtrRegion.Row0.Extent.Cast<byte>());
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static unsafe void ConvertBytesToNormalizedFloats(ExtentPtr<float> dst, ExtentPtr<byte> src)
    {
        // The pointer overload writes length floats from length bytes, so the two extents must
        // match.
        if (dst.Length != src.Length)
        {
            ExceptionUtil.ThrowArgumentException(message: "dst.Length must equal src.Length", paramName: nameof(dst));
        }

        ConvertBytesToNormalizedFloats(dst.Ptr, src.Ptr, dst.Length);
    }

    private static unsafe void ConvertBytesToNormalizedFloats(float* pDst, byte* pSrc, nint length)
    {
        // Each pass takes 32 bytes. One load is widened to two 16-lane ushort vectors, then to
        // four 8-lane uint vectors, and these are converted and scaled into 32 floats stored at
        // offsets 0, 8, 16 and 24. For example, 40 bytes run once here and leave 8.
        if (length >= 32 && Vector256.IsHardwareAccelerated)
        {
            const float normFactor = 1.0f / 255.0f;
            var vNormFactor = Vector256.Create(normFactor);

            while (length >= 32)
            {
                var (s0123_u16, s4567_u16) = Vector256.Widen(Vector256.Load(pSrc));

                var (s01_u32, s23_u32) = Vector256.Widen(s0123_u16);
                var (s45_u32, s67_u32) = Vector256.Widen(s4567_u16);

                var s01_f32 = Vector256.ConvertToSingle(s01_u32);
                var s23_f32 = Vector256.ConvertToSingle(s23_u32);
                var s45_f32 = Vector256.ConvertToSingle(s45_u32);
                var s67_f32 = Vector256.ConvertToSingle(s67_u32);

                var d01_f32 = Vector256.Multiply(s01_f32, vNormFactor);
                var d23_f32 = Vector256.Multiply(s23_f32, vNormFactor);
                var d45_f32 = Vector256.Multiply(s45_f32, vNormFactor);
                var d67_f32 = Vector256.Multiply(s67_f32, vNormFactor);

                Vector256.Store(d01_f32, pDst + 0);
                Vector256.Store(d23_f32, pDst + 8);
                Vector256.Store(d45_f32, pDst + 16);
                Vector256.Store(d67_f32, pDst + 24);

                pSrc += 32;
                pDst += 32;
                length -= 32;
            }
        }

        // This path has no acceleration check and takes what the wide path left, or the whole row
        // when 256-bit vectors are unavailable. Without them, 40 bytes take two passes here and
        // leave 8 for the scalar loop.
        if (length >= 16)
        {
            const float normFactor = 1.0f / 255.0f;
            var vNormFactor = Vector128.Create(normFactor);

            while (length >= 16)
            {
                var (s0123_u16, s4567_u16) = Vector128.Widen(Vector128.Load(pSrc));

                var (s01_u32, s23_u32) = Vector128.Widen(s0123_u16);
                var (s45_u32, s67_u32) = Vector128.Widen(s4567_u16);

                var s01_f32 = Vector128.ConvertToSingle(s01_u32);
                var s23_f32 = Vector128.ConvertToSingle(s23_u32);
                var s45_f32 = Vector128.ConvertToSingle(s45_u32);
                var s67_f32 = Vector128.ConvertToSingle(s67_u32);

                var d01_f32 = Vector128.Multiply(s01_f32, vNormFactor);
                var d23_f32 = Vector128.Multiply(s23_f32, vNormFactor);
                var d45_f32 = Vector128.Multiply(s45_f32, vNormFactor);
                var d67_f32 = Vector128.Multiply(s67_f32, vNormFactor);

                Vector128.Store(d01_f32, pDst + 0);
                Vector128.Store(d23_f32, pDst + 4);
                Vector128.Store(d45_f32, pDst + 8);
                Vector128.Store(d67_f32, pDst + 12);

                pSrc += 16;
                pDst += 16;
                length -= 16;
            }
        }

        // Scalar tail for fewer than 16 remaining bytes; for example, 128 gives about 0.502.
        while (length > 0)
        {
            byte srcByte = *pSrc;
            float dstFloat = srcByte * (1.0f / 255.0f);
            *pDst = dstFloat;

            ++pSrc;
            ++pDst;
            --length;
        }
    }
}
