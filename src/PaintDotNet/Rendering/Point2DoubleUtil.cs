/*
 * Computes the axis-aligned bounding rectangle of an unmanaged array of points by scanning for the
 * smallest and largest X and Y. The bounds start at the first point, and a single pass then folds
 * every point into them. It picks one of four paths by CPU support: AVX, SSE2, Arm64 AdvSimd or
 * plain scalar code. Each vector path handles large blocks first, then blocks of four, then single
 * points. The results are written back into a small edges struct whose field order the vector
 * loads and stores depend on.
 */
using System;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Rendering;

internal static class Point2DoubleUtil
{
    /// <summary>
    /// The pointer must be non-null and the length non-negative; both are checked before any memory
    /// is read. The caller must keep at least length points readable at pPoints for the whole call.
    /// </summary>
    public static unsafe RectDouble GetBounds(Point2Double* pPoints, int length)
    {
        Validate
            .Begin()
            .IsNotNull(pPoints)
            .IsNotNegative(length)
            .Check();

        // With no points there is nothing to seed the edges from, so the empty rectangle is
        // returned directly.
        if (length == 0)
        {
            return RectDouble.Empty;
        }

        // Seeding with the first point means the scans below can start at index zero and visit
        // that point again. This is harmless, since min and max of a value with itself do not
        // change the result.
        RectEdges result = new()
        {
            left = pPoints->X,
            top = pPoints->Y,
            right = pPoints->X,
            bottom = pPoints->Y,
        };

        // The points are read as a flat run of doubles X0, Y0, X1, Y1, and so on, so each point
        // advances p by two.
        double* p = (double*)pPoints;
        int remainingLength = length;

        if (Avx.IsSupported)
        {
            // The four edges load as (X0, Y0, X0, Y0). A 256-bit load of the points likewise holds
            // two points as (x, y, x, y), so lanes 0 and 2 track X and lanes 1 and 3 track Y. The
            // WithLower and WithUpper calls write back the same half, so both accumulators begin
            // as that seed.
            Vector256<double> fourHorizResult = Avx.LoadVector256(&result.left);
            Vector256<double> horizMin = Vector256.WithLower(fourHorizResult, Vector256.GetLower(fourHorizResult));
            Vector256<double> horizMax = Vector256.WithUpper(fourHorizResult, Vector256.GetUpper(fourHorizResult));

            // Each pass reads eight 256-bit vectors, which is 32 doubles or 16 points.
            while (remainingLength >= 16)
            {
                // 16 points
                Vector256<double> v0 = Avx.LoadVector256(p + 0 * 4);
                Vector256<double> v1 = Avx.LoadVector256(p + 1 * 4);
                Vector256<double> v2 = Avx.LoadVector256(p + 2 * 4);
                Vector256<double> v3 = Avx.LoadVector256(p + 3 * 4);
                Vector256<double> v4 = Avx.LoadVector256(p + 4 * 4);
                Vector256<double> v5 = Avx.LoadVector256(p + 5 * 4);
                Vector256<double> v6 = Avx.LoadVector256(p + 6 * 4);
                Vector256<double> v7 = Avx.LoadVector256(p + 7 * 4);
                // A pairwise tree of Min and Max reduces the eight vectors to one minimum and one
                // maximum vector. Lanes never mix, so X is only ever compared with X.
                Vector256<double> min0 = Avx.Min(v0, v1);
                Vector256<double> min1 = Avx.Min(v2, v3);
                Vector256<double> min2 = Avx.Min(v4, v5);
                Vector256<double> min3 = Avx.Min(v6, v7);
                Vector256<double> max0 = Avx.Max(v0, v1);
                Vector256<double> max1 = Avx.Max(v2, v3);
                Vector256<double> max2 = Avx.Max(v4, v5);
                Vector256<double> max3 = Avx.Max(v6, v7);
                Vector256<double> min4 = Avx.Min(min0, min1);
                Vector256<double> min5 = Avx.Min(min2, min3);
                Vector256<double> max4 = Avx.Max(max0, max1);
                Vector256<double> max5 = Avx.Max(max2, max3);
                Vector256<double> min6 = Avx.Min(min4, min5);
                Vector256<double> max6 = Avx.Max(max4, max5);
                horizMin = Avx.Min(horizMin, min6);
                horizMax = Avx.Max(horizMax, max6);

                p += 8 * 4;
                remainingLength -= 16;
            }

            // At most 15 points remain here, so this loop runs zero to three times, two vectors
            // (four points) per pass.
            while (remainingLength >= 4)
            {
                // 4 points
                Vector256<double> v0 = Avx.LoadVector256(p + 0 * 4);
                Vector256<double> v1 = Avx.LoadVector256(p + 1 * 4);
                Vector256<double> min0 = Avx.Min(v0, v1);
                Vector256<double> max0 = Avx.Max(v0, v1);
                horizMin = Avx.Min(horizMin, min0);
                horizMax = Avx.Max(horizMax, max0);

                p += 2 * 4;
                remainingLength -= 4;
            }

            // Despite their names, combinedMin and combinedMax are the lower and upper halves of
            // horizMin, holding the running minima of the even-numbered and odd-numbered points.
            // Taking their Min collapses them into one (minX, minY) pair; cMin and cMax do the
            // same for horizMax. For example, lanes (1, 5, 3, 2) fold to (1, 2).
            Vector128<double> combinedMin = Vector256.GetLower(horizMin);
            Vector128<double> combinedMax = Vector256.GetUpper(horizMin);
            Vector128<double> min = Sse2.Min(combinedMin, combinedMax);
            Vector128<double> cMin = Vector256.GetLower(horizMax);
            Vector128<double> cMax = Vector256.GetUpper(horizMax);
            Vector128<double> cfinalMax = Sse2.Max(cMin, cMax);

            // Zero to three points are left, each read as one 128-bit (x, y) pair. For example, 21
            // points run one 16-point pass, one 4-point pass and one single-point pass.
            while (remainingLength > 0)
            {
                Vector128<double> v = Sse2.LoadVector128(p);
                min = Sse2.Min(min, v);
                cfinalMax = Sse2.Max(cfinalMax, v);

                p += 2;
                --remainingLength;
            }

            // The min pair lands in left and top, and the max pair in right and bottom, because
            // those fields sit next to each other in that order.
            Sse2.Store(&result.left, min);
            Sse2.Store(&result.right, cfinalMax);
        }
        else if (Sse2.IsSupported)
        {
            // With 128-bit vectors each load is exactly one point. finalMin starts as (left, top)
            // and finalMax as (right, bottom), both equal to the first point.
            Vector128<double> finalMin = Sse2.LoadVector128(&result.left);
            Vector128<double> finalMax = Sse2.LoadVector128(&result.right);

            // Eight single-point vectors are reduced per pass, advancing 16 doubles.
            while (remainingLength >= 8)
            {
                // 8 points
                Vector128<double> v0 = Sse2.LoadVector128(p + 0 * 2);
                Vector128<double> v1 = Sse2.LoadVector128(p + 1 * 2);
                Vector128<double> min0 = Sse2.Min(v0, v1);
                Vector128<double> max0 = Sse2.Max(v0, v1);
                Vector128<double> v2 = Sse2.LoadVector128(p + 2 * 2);
                Vector128<double> v3 = Sse2.LoadVector128(p + 3 * 2);
                Vector128<double> min1 = Sse2.Min(v2, v3);
                Vector128<double> max1 = Sse2.Max(v2, v3);
                Vector128<double> v4 = Sse2.LoadVector128(p + 4 * 2);
                Vector128<double> v5 = Sse2.LoadVector128(p + 5 * 2);
                Vector128<double> min2 = Sse2.Min(v4, v5);
                Vector128<double> max2 = Sse2.Max(v4, v5);
                Vector128<double> v6 = Sse2.LoadVector128(p + 6 * 2);
                Vector128<double> v7 = Sse2.LoadVector128(p + 7 * 2);
                Vector128<double> min3 = Sse2.Min(v6, v7);
                Vector128<double> max3 = Sse2.Max(v6, v7);
                Vector128<double> min4 = Sse2.Min(min0, min1);
                Vector128<double> min5 = Sse2.Min(min2, min3);
                Vector128<double> max4 = Sse2.Max(max0, max1);
                Vector128<double> max5 = Sse2.Max(max2, max3);
                Vector128<double> min6 = Sse2.Min(min4, min5);
                Vector128<double> max6 = Sse2.Max(max4, max5);
                finalMin = Sse2.Min(finalMin, min6);
                finalMax = Sse2.Max(finalMax, max6);

                p += 4 * 4;
                remainingLength -= 8;
            }

            // At most seven points remain, so this four-point block runs at most once.
            while (remainingLength >= 4)
            {
                Vector128<double> v0 = Sse2.LoadVector128(p + 0 * 2);
                Vector128<double> v1 = Sse2.LoadVector128(p + 1 * 2);
                Vector128<double> min0 = Sse2.Min(v0, v1);
                Vector128<double> max0 = Sse2.Max(v0, v1);
                Vector128<double> v2 = Sse2.LoadVector128(p + 2 * 2);
                Vector128<double> v3 = Sse2.LoadVector128(p + 3 * 2);
                Vector128<double> min1 = Sse2.Min(v2, v3);
                Vector128<double> max1 = Sse2.Max(v2, v3);
                Vector128<double> min2 = Sse2.Min(min0, min1);
                Vector128<double> max2 = Sse2.Max(max0, max1);
                finalMin = Sse2.Min(finalMin, min2);
                finalMax = Sse2.Max(finalMax, max2);

                p += 2 * 4;
                remainingLength -= 4;
            }

            // Zero to three points are left. For example, 21 points run two 8-point passes, one
            // 4-point pass and one single-point pass.
            while (remainingLength > 0)
            {
                Vector128<double> v = Sse2.LoadVector128(p);
                finalMin = Sse2.Min(finalMin, v);
                finalMax = Sse2.Max(finalMax, v);

                p += 2;
                --remainingLength;
            }

            Sse2.Store(&result.left, finalMin);
            Sse2.Store(&result.right, finalMax);
        }
        else if (AdvSimd.Arm64.IsSupported)
        {
            // This path has the same structure as the SSE2 path. Double-precision Min and Max on
            // 128-bit vectors come from AdvSimd.Arm64, so it needs a 64-bit Arm processor.
            Vector128<double> finalMin = AdvSimd.LoadVector128(&result.left);
            Vector128<double> finalMax = AdvSimd.LoadVector128(&result.right);

            while (remainingLength >= 8)
            {
                // 8 points
                Vector128<double> v0 = AdvSimd.LoadVector128(p + 0 * 2);
                Vector128<double> v1 = AdvSimd.LoadVector128(p + 1 * 2);
                Vector128<double> min0 = AdvSimd.Arm64.Min(v0, v1);
                Vector128<double> max0 = AdvSimd.Arm64.Max(v0, v1);
                Vector128<double> v2 = AdvSimd.LoadVector128(p + 2 * 2);
                Vector128<double> v3 = AdvSimd.LoadVector128(p + 3 * 2);
                Vector128<double> min1 = AdvSimd.Arm64.Min(v2, v3);
                Vector128<double> max1 = AdvSimd.Arm64.Max(v2, v3);
                Vector128<double> v4 = AdvSimd.LoadVector128(p + 4 * 2);
                Vector128<double> v5 = AdvSimd.LoadVector128(p + 5 * 2);
                Vector128<double> min2 = AdvSimd.Arm64.Min(v4, v5);
                Vector128<double> max2 = AdvSimd.Arm64.Max(v4, v5);
                Vector128<double> v6 = AdvSimd.LoadVector128(p + 6 * 2);
                Vector128<double> v7 = AdvSimd.LoadVector128(p + 7 * 2);
                Vector128<double> min3 = AdvSimd.Arm64.Min(v6, v7);
                Vector128<double> max3 = AdvSimd.Arm64.Max(v6, v7);
                Vector128<double> min4 = AdvSimd.Arm64.Min(min0, min1);
                Vector128<double> min5 = AdvSimd.Arm64.Min(min2, min3);
                Vector128<double> max4 = AdvSimd.Arm64.Max(max0, max1);
                Vector128<double> max5 = AdvSimd.Arm64.Max(max2, max3);
                Vector128<double> min6 = AdvSimd.Arm64.Min(min4, min5);
                Vector128<double> max6 = AdvSimd.Arm64.Max(max4, max5);
                finalMin = AdvSimd.Arm64.Min(finalMin, min6);
                finalMax = AdvSimd.Arm64.Max(finalMax, max6);

                p += 4 * 4;
                remainingLength -= 8;
            }

            while (remainingLength >= 4)
            {
                Vector128<double> v0 = AdvSimd.LoadVector128(p + 0 * 2);
                Vector128<double> v1 = AdvSimd.LoadVector128(p + 1 * 2);
                Vector128<double> min0 = AdvSimd.Arm64.Min(v0, v1);
                Vector128<double> max0 = AdvSimd.Arm64.Max(v0, v1);
                Vector128<double> v2 = AdvSimd.LoadVector128(p + 2 * 2);
                Vector128<double> v3 = AdvSimd.LoadVector128(p + 3 * 2);
                Vector128<double> min1 = AdvSimd.Arm64.Min(v2, v3);
                Vector128<double> max1 = AdvSimd.Arm64.Max(v2, v3);
                Vector128<double> min2 = AdvSimd.Arm64.Min(min0, min1);
                Vector128<double> max2 = AdvSimd.Arm64.Max(max0, max1);
                finalMin = AdvSimd.Arm64.Min(finalMin, min2);
                finalMax = AdvSimd.Arm64.Max(finalMax, max2);

                p += 2 * 4;
                remainingLength -= 4;
            }

            // The last zero to three points are folded one at a time.
            while (remainingLength > 0)
            {
                Vector128<double> v = AdvSimd.LoadVector128(p);
                finalMin = AdvSimd.Arm64.Min(finalMin, v);
                finalMax = AdvSimd.Arm64.Max(finalMax, v);

                p += 2;
                --remainingLength;
            }

            AdvSimd.Store(&result.left, finalMin);
            AdvSimd.Store(&result.right, finalMax);
        }
        else
        {
            // Without vector support, each point updates all four edges separately. The first
            // point is seen twice, which is harmless as in the vector paths.
            while (remainingLength > 0)
            {
                Point2Double v = *(Point2Double*)p;
                result.left = Math.Min(result.left, v.X);
                result.top = Math.Min(result.top, v.Y);
                result.right = Math.Max(result.right, v.X);
                result.bottom = Math.Max(result.bottom, v.Y);

                p += 2;
                --remainingLength;
            }
        }

        // The edges are passed in the order left, top, right, bottom to build the returned
        // rectangle.
        return RectDouble.FromEdges(result.left, result.top, result.right, result.bottom);
    }

    /// <summary>
    /// C# gives structs sequential layout by default, so the fields occupy four consecutive
    /// doubles. The vector code relies on this: it reads and writes (left, top) at &amp;left and
    /// (right, bottom) at &amp;right, and the AVX path loads all four doubles at once.
    /// </summary>
    private struct RectEdges
    {
        public double left;
        public double top;
        public double right;
        public double bottom;
    }
}
