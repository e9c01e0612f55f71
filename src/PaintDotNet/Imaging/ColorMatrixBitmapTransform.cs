/*
 * Applies a 4x4 colour matrix to every pixel of a source whose pixels, like the output pixels, are
 * four 32-bit floats. The constructor stores each matrix row as a Vector128, and OnCopyPixels
 * reads source slices through the wrapped source, walks destination and source rows in pairs, and
 * transforms each pixel. Each output is x*row1 + y*row2 + z*row3 + (M41, M42, M43, w*M44), where
 * (x, y, z, w) is the input pixel. So the fourth input channel reaches only the fourth output
 * channel, and M41..M43 are added as constant offsets. Rows are processed four pixels at a time
 * with 512-bit vectors, then two at a time with 256-bit vectors, then one at a time.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class ColorMatrixBitmapTransform<TPixelIn, TPixelOut>
    : BitmapSourceBase<TPixelOut>, IColorMatrixBitmapTransform<TPixelIn, TPixelOut>
    where TPixelIn : unmanaged, INaturalPixelInfo
    where TPixelOut : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Unsafe.BitCast throws when the two types differ in size, so type initialization fails unless
    /// both pixel types are exactly the size of ColorRgba128Float, 16 bytes. OnCopyPixels relies on
    /// this when it reads and writes four floats per pixel.
    /// </summary>
    static unsafe ColorMatrixBitmapTransform()
    {
        _ = Unsafe.BitCast<TPixelIn, ColorRgba128Float>(default);
        _ = Unsafe.BitCast<TPixelOut, ColorRgba128Float>(default);
    }

    public ColorMatrixBitmapTransform(
        IBitmapSource<TPixelIn> source,
        in Matrix4x4Float matrix)
        : base(source.Size)
    {
        this.source = new(source);
        this.matrix = matrix;
        // Each vector holds one matrix row (Mi1..Mi4). Broadcasting one input channel and
        // multiplying it by a row gives that channel's contribution to all four output channels.
        this.matrixM1 = Vector128.Create(matrix.M11, matrix.M12, matrix.M13, matrix.M14);
        this.matrixM2 = Vector128.Create(matrix.M21, matrix.M22, matrix.M23, matrix.M24);
        this.matrixM3 = Vector128.Create(matrix.M31, matrix.M32, matrix.M33, matrix.M34);
        this.matrixM4 = Vector128.Create(matrix.M41, matrix.M42, matrix.M43, matrix.M44);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref source, disposing);

        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelIn> Source => source.Source;

    public Matrix4x4Float Matrix => matrix;

    protected override unsafe void OnCopyPixels(RegionPtr<TPixelOut> dst, Point2Int32 srcOffset)
    {
        // These are copied into locals once per call so the row loops below work on locals rather
        // than reading the instance fields.
        Vector128<float> matrixM1 = this.matrixM1;
        Vector128<float> matrixM2 = this.matrixM2;
        Vector128<float> matrixM3 = this.matrixM3;
        Vector128<float> matrixM4 = this.matrixM4;

        using var e = source
            .EnumerateSlices<TPixelOut>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource)
            .GetEnumerator();

        while (e.MoveNext())
        {
            var slice = e.Current;

            var rows = RegionPtr.EnumerateRowsMultiple(slice.Destination, slice.Source);

            while (rows.MoveNext())
            {
                float* pOut;
                float* pOutEnd;

                var destinationRow = rows.Current1;
                pOut = (float*)destinationRow.Ptr;
                // Sets the end to one past the last float of a dst-width row, at four floats per
                // pixel.
                pOutEnd = pOut + dst.Width * 4;

                var sourceRow = rows.Current2;
                float* pIn = (float*)sourceRow.Ptr;

                if (Vector512.IsHardwareAccelerated)
                {
                    Vector512<float> matrixM1x4 = Vector512.Create(matrixM1);
                    Vector512<float> matrixM2x4 = Vector512.Create(matrixM2);
                    Vector512<float> matrixM3x4 = Vector512.Create(matrixM3);
                    Vector512<float> matrixM4x4 = Vector512.Create(matrixM4);
                    // Pulling the end back by one vector makes pOut <= pOutEnd mean a full 16
                    // floats (four pixels) remain. For example, with width 5 (20 floats) the end
                    // becomes 4, one iteration covers pixels 0-3 and leaves pOut at 16.
                    pOutEnd -= Vector512<float>.Count;

                    while (pOut <= pOutEnd)
                    {
                        Vector512<float> t1 = Vector512.Load(pIn);
                        // The shuffle broadcasts channel 0 of each of the four pixels across that
                        // pixel's four lanes, and the multiply applies row 1 to it.
                        var t1m1 = Vector512.Multiply(Vector512.Shuffle(t1, Vector512.Create(0, 0, 0, 0, 4, 4, 4, 4, 8, 8, 8, 8, 12, 12, 12, 12)), matrixM1x4);
                        var t1m2 = Vector512.Multiply(Vector512.Shuffle(t1, Vector512.Create(1, 1, 1, 1, 5, 5, 5, 5, 9, 9, 9, 9, 13, 13, 13, 13)), matrixM2x4);
                        // MultiplyAddEstimate may or may not be fused depending on hardware, so
                        // results can differ in the last bits between machines.
                        t1m1 = Vector512.MultiplyAddEstimate(Vector512.Shuffle(t1, Vector512.Create(2, 2, 2, 2, 6, 6, 6, 6, 10, 10, 10, 10, 14, 14, 14, 14)), matrixM3x4, t1m1);
                        // Lanes where the mask is all ones take 1.0 and the lane where it is zero
                        // keeps the input, so each pixel becomes (1, 1, 1, w) before it is
                        // multiplied by row 4.
                        t1m2 = Vector512.MultiplyAddEstimate(Vector512.ConditionalSelect(Vector512.Create(-1, -1, -1, 0, -1, -1, -1, 0, -1, -1, -1, 0, -1, -1, -1, 0).AsSingle(), Vector512<float>.One, t1), matrixM4x4, t1m2);
                        t1 = Vector512.Add(t1m1, t1m2);
                        Vector512.Store(t1, pOut);
                        pOut += Vector512<float>.Count;
                        pIn += Vector512<float>.Count;
                    }

                    // Restores the true row end so the narrower loops below finish the remaining
                    // pixels. In the width-5 example it goes back to 20, with pOut at 16.
                    pOutEnd += Vector512<float>.Count;
                }

                // This handles up to three pixels left over by the 512-bit loop, or the whole row
                // when 512-bit vectors are not accelerated. In the width-5 example the end becomes
                // 12, and since pOut is 16 the loop is skipped.
                if (Vector256.IsHardwareAccelerated)
                {
                    Vector256<float> matrixM1x2 = Vector256.Create(matrixM1, matrixM1);
                    Vector256<float> matrixM2x2 = Vector256.Create(matrixM2, matrixM2);
                    Vector256<float> matrixM3x2 = Vector256.Create(matrixM3, matrixM3);
                    Vector256<float> matrixM4x2 = Vector256.Create(matrixM4, matrixM4);
                    pOutEnd -= Vector256<float>.Count;

                    while (pOut <= pOutEnd)
                    {
                        Vector256<float> t1 = Vector256.Load(pIn);
                        var t1m1 = Vector256.Multiply(Vector256.Shuffle(t1, Vector256.Create(0, 0, 0, 0, 4, 4, 4, 4)), matrixM1x2);
                        var t1m2 = Vector256.Multiply(Vector256.Shuffle(t1, Vector256.Create(1, 1, 1, 1, 5, 5, 5, 5)), matrixM2x2);
                        t1m1 = Vector256.MultiplyAddEstimate(Vector256.Shuffle(t1, Vector256.Create(2, 2, 2, 2, 6, 6, 6, 6)), matrixM3x2, t1m1);
                        t1m2 = Vector256.MultiplyAddEstimate(Vector256.ConditionalSelect(Vector256.Create(-1, -1, -1, 0, -1, -1, -1, 0).AsSingle(), Vector256<float>.One, t1), matrixM4x2, t1m2);
                        t1 = Vector256.Add(t1m1, t1m2);
                        Vector256.Store(t1, pOut);
                        pOut += Vector256<float>.Count;
                        pIn += Vector256<float>.Count;
                    }

                    pOutEnd += Vector256<float>.Count;
                }

                // Handles the last pixel, if any, with one pixel per Vector128, using the same
                // steps as the wider loops.
                while (pOut < pOutEnd)
                {
                    Vector128<float> t1 = Vector128.Load(pIn);
                    var t1m1 = Vector128.Multiply(Vector128.Shuffle(t1, Vector128<int>.Zero), matrixM1);
                    var t1m2 = Vector128.Multiply(Vector128.Shuffle(t1, Vector128.Create(1)), matrixM2);
                    t1m1 = Vector128.MultiplyAddEstimate(Vector128.Shuffle(t1, Vector128.Create(2)), matrixM3, t1m1);
                    t1m2 = Vector128.MultiplyAddEstimate(Vector128.ConditionalSelect(Vector128.Create(-1, -1, -1, 0).AsSingle(), Vector128<float>.One, t1), matrixM4, t1m2);
                    t1 = Vector128.Add(t1m1, t1m2);
                    Vector128.Store(t1, pOut);
                    pOut += Vector128<float>.Count;
                    pIn += Vector128<float>.Count;
                }
            }
        }
    }

    /// <summary>
    /// Forwards the pointer-based interface call to the base class's CopyPixels, which eventually
    /// calls OnCopyPixels.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect) => CopyPixels(
            pBuffer,
            bufferStride,
            bufferSize,
            in srcRect);
}
