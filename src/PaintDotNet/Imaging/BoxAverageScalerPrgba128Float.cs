/*
 * Box-average scaler over premultiplied 128-bit float pixels. The members shown keep a reference
 * to the source, its size and the target size. They also provide an in-place division of each
 * Vector4 in an extent by its own float divisor. DivideInPlace checks that the two extents have
 * equal lengths. The pointer overload then walks them in blocks of 8, then 4, then one element at
 * a time.
 */
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging;

internal sealed partial class BoxAverageScalerPrgba128Float
    : BitmapSourceBase<ColorPrgba128Float>
{
    /// <summary>
    /// Reference from CreateRefT, released in Dispose.
    /// </summary>
    private IBitmapSource<ColorPrgba128Float> source;
    private readonly SizeInt32 sourceSize;

    public BoxAverageScalerPrgba128Float(IBitmapSource<ColorPrgba128Float> source, SizeInt32 newSize)
        : base(newSize)
    {
        this.sourceSize = source.Size;
        this.source = source.CreateRefT();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    private static unsafe void DivideInPlace(ExtentPtr<Vector4> numerator, ExtentPtr<float> denominator)
    {
        // The pointer overload reads length elements from both pointers, so the extents must
        // match.
        ExtentPtr.VerifyEqualLengths(numerator, denominator);

        DivideInPlace(numerator.Ptr, denominator.Ptr, numerator.Length);
    }

    private static unsafe void DivideInPlace(Vector4* pNumerator, float* pDenominator, nint length)
    {
        // Each pass handles 8 Vector4 values. Four 256-bit loads hold two Vector4 each, and one
        // load holds 8 divisors. Each shuffle spreads two divisors across four lanes apiece, so
        // divisors [2,4,...] give [2,2,2,2,4,4,4,4] for the first pair.
        if (Vector256.IsHardwareAccelerated)
        {
            while (length >= 8)
            {
                var s01_f32 = Vector256.Load((float*)(pNumerator + 0));
                var s23_f32 = Vector256.Load((float*)(pNumerator + 2));
                var s45_f32 = Vector256.Load((float*)(pNumerator + 4));
                var s67_f32 = Vector256.Load((float*)(pNumerator + 6));

                var sd0123_f32 = Vector256.Load(pDenominator);

                var sd01_f32 = Vector256.Shuffle(sd0123_f32, Vector256.Create(0, 0, 0, 0, 1, 1, 1, 1));
                var sd23_f32 = Vector256.Shuffle(sd0123_f32, Vector256.Create(2, 2, 2, 2, 3, 3, 3, 3));
                var sd45_f32 = Vector256.Shuffle(sd0123_f32, Vector256.Create(4, 4, 4, 4, 5, 5, 5, 5));
                var sd67_f32 = Vector256.Shuffle(sd0123_f32, Vector256.Create(6, 6, 6, 6, 7, 7, 7, 7));

                var d01_f32 = Vector256.Divide(s01_f32, sd01_f32);
                var d23_f32 = Vector256.Divide(s23_f32, sd23_f32);
                var d45_f32 = Vector256.Divide(s45_f32, sd45_f32);
                var d67_f32 = Vector256.Divide(s67_f32, sd67_f32);

                Vector256.Store(d01_f32, (float*)(pNumerator + 0));
                Vector256.Store(d23_f32, (float*)(pNumerator + 2));
                Vector256.Store(d45_f32, (float*)(pNumerator + 4));
                Vector256.Store(d67_f32, (float*)(pNumerator + 6));

                pNumerator += 8;
                pDenominator += 8;
                length -= 8;
            }
        }

        // This path has no acceleration check and handles the wide path's remainder or the whole
        // extent. Each Vector4 is one 128-bit vector divided by its broadcast divisor. For
        // example, 13 elements with 256-bit support go 8, then 4, then 1 in the scalar loop.
        while (length >= 4)
        {
            var s0_f32 = Vector128.Load((float*)(pNumerator + 0));
            var s1_f32 = Vector128.Load((float*)(pNumerator + 1));
            var s2_f32 = Vector128.Load((float*)(pNumerator + 2));
            var s3_f32 = Vector128.Load((float*)(pNumerator + 3));

            var sd_f32 = Vector128.Load(pDenominator);

            var sd0_f32 = Vector128.Shuffle(sd_f32, Vector128.Create(0, 0, 0, 0));
            var sd1_f32 = Vector128.Shuffle(sd_f32, Vector128.Create(1, 1, 1, 1));
            var sd2_f32 = Vector128.Shuffle(sd_f32, Vector128.Create(2, 2, 2, 2));
            var sd3_f32 = Vector128.Shuffle(sd_f32, Vector128.Create(3, 3, 3, 3));

            var d0_f32 = Vector128.Divide(s0_f32, sd0_f32);
            var d1_f32 = Vector128.Divide(s1_f32, sd1_f32);
            var d2_f32 = Vector128.Divide(s2_f32, sd2_f32);
            var d3_f32 = Vector128.Divide(s3_f32, sd3_f32);

            Vector128.Store(d0_f32, (float*)(pNumerator + 0));
            Vector128.Store(d1_f32, (float*)(pNumerator + 1));
            Vector128.Store(d2_f32, (float*)(pNumerator + 2));
            Vector128.Store(d3_f32, (float*)(pNumerator + 3));

            pNumerator += 4;
            pDenominator += 4;
            length -= 4;
        }

        // Scalar tail for up to 3 elements. A zero divisor follows IEEE float rules, giving
        // infinity or NaN rather than an exception.
        while (length > 0)
        {
            Vector4 s0 = *(pNumerator + 0);
            float sd = *pDenominator;
            Vector4 d0 = s0 / sd;

            *(pNumerator + 0) = d0;

            ++pNumerator;
            ++pDenominator;
            --length;
        }
    }
}
