/*
 * Applies a 4x4 float matrix, stored as four row vectors, to every RGBA float pixel. The source is
 * first copied straight into the destination, and each pixel is then rewritten in place. With
 * SSE4.1 the rows are transposed into columns, so each pixel becomes a sum of columns scaled by
 * its lanes. When AVX is present it handles two pixels per step, and a 128-bit loop finishes the
 * row. Without SSE4.1, each output lane is the dot product of the pixel with one matrix row.
 */
using System.Linq;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using System.Runtime.Intrinsics.Arm;

namespace PaintDotNet.Imaging
{
    internal sealed partial class ColorMatrixBitmapTransform
        : BitmapSourceBase<ColorRgba128Float>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
        {
            source.CopyPixels(dst, srcOffset);

            unsafe
            {
                Vector128<float> k1 = this.matrixM_1;
                Vector128<float> k2 = this.matrixM_2;
                Vector128<float> k3 = this.matrixM_3;
                Vector128<float> k4 = this.matrixM_4;
                
                if (Sse41.IsSupported)
                {
                    // The unpack sequence transposes the matrix: afterwards k1 holds the first
                    // element of each original row, k2 the second, and so on.
                    Vector128<double> k1k2Lo = Sse.UnpackLow(k1, k2).AsDouble();
                    Vector128<double> k1k2Hi = Sse.UnpackHigh(k1, k2).AsDouble();
                    Vector128<double> k3k4Lo = Sse.UnpackLow(k3, k4).AsDouble();
                    Vector128<double> k3k4Hi = Sse.UnpackHigh(k3, k4).AsDouble();
                    k1 = Sse2.UnpackLow(k1k2Lo, k3k4Lo).AsSingle();
                    k2 = Sse2.UnpackHigh(k1k2Lo, k3k4Lo).AsSingle();
                    k3 = Sse2.UnpackLow(k1k2Hi, k3k4Hi).AsSingle();
                    k4 = Sse2.UnpackHigh(k1k2Hi, k3k4Hi).AsSingle();

                    Vector128<float> vOnes = Vector128<float>.One;

                    for (int y = 0; y < dst.Height; ++y)
                    {
                        // Each 16-byte pixel is treated as one Vector128 of floats. pVec is shared
                        // by the AVX loop and the tail loop, so the tail starts where AVX stopped.
                        Vector128<float>* pVec = (Vector128<float>*)dst.Rows[y].Ptr;

                        if (Avx.IsSupported)
                        {
                            // Each 256-bit constant repeats its column in both halves, because AVX
                            // shuffles and blends act on each 128-bit half separately, so each
                            // half serves one pixel.
                            Vector256<float> k1_ = k1.ToVector256Unsafe().WithUpper(k1);
                            Vector256<float> k2_ = k2.ToVector256Unsafe().WithUpper(k2);
                            Vector256<float> k3_ = k3.ToVector256Unsafe().WithUpper(k3);
                            Vector256<float> k4_ = k4.ToVector256Unsafe().WithUpper(k4);

                            Vector256<float> ones_ = Vector256.Create(1.0f);

                            int x = 0;
                            // Runs while at least two pixels remain; for width 5 it covers pixels
                            // 0 to 3 and leaves pixel 4 to the 128-bit loop.
                            while (x <= dst.Width - 2)
                            {
                                Vector256<float> yxyx = Avx.LoadVector256((float*)pVec);
                                Vector256<float> zwzw0 = Avx.Multiply(Avx.Shuffle(yxyx, yxyx, 0b00_00_00_00), k1_);
                                Vector256<float> zwzw1 = Avx.Multiply(Avx.Shuffle(yxyx, yxyx, 0b01_01_01_01), k2_);
                                zwzw0 = Vector256.MultiplyAddEstimate(Avx.Shuffle(yxyx, yxyx, 0b10_10_10_10), k3_, zwzw0);
                                // The blend keeps lanes 3 and 7 from the pixels and 1.0 elsewhere,
                                // so the fourth column is scaled by (1, 1, 1, w). With an identity
                                // matrix the fourth column is (0, 0, 0, 1), and the pixel comes
                                // out unchanged.
                                zwzw1 = Vector256.MultiplyAddEstimate(Avx.Blend(ones_, yxyx, 0b1000_1000), k4_, zwzw1);
                                yxyx = Avx.Add(zwzw0, zwzw1);
                                Avx.Store((float*)pVec, yxyx);

                                pVec += 2;
                                x += 2;
                            }

                            k1 = k1_.GetLower();
                            k2 = k2_.GetLower();
                            k3 = k3_.GetLower();
                            k4 = k4_.GetLower();
                            vOnes = ones_.GetLower();
                        }

                        {
                            Vector128<float>* pVec2 = (Vector128<float>*)dst.Rows[y].Ptr + dst.Width;
                            while (pVec < pVec2)
                            {
                                Vector128<float> yxyx = Sse.LoadVector128((float*)pVec);
                                Vector128<float> zwzw0 = Sse.Multiply(Sse.Shuffle(yxyx, yxyx, 0b00_00_00_00), k1);
                                Vector128<float> zwzw1 = Sse.Multiply(Sse.Shuffle(yxyx, yxyx, 0b01_01_01_01), k2);
                                zwzw0 = Vector128.MultiplyAddEstimate(Sse.Shuffle(yxyx, yxyx, 0b10_10_10_10), k3, zwzw0);
                                zwzw1 = Vector128.MultiplyAddEstimate(Sse41.Blend(vOnes, yxyx, 0b1000_1000), k4, zwzw1);
                                yxyx = Sse.Add(zwzw0, zwzw1);
                                Sse.Store((float*)pVec, yxyx);
                                ++pVec;
                            }
                        }
                    }
                }
                else
                {
                    for (int y = 0; y < dst.Height; ++y)
                    {
                        RegionRowPtr<ColorRgba128Float> rowRegion = dst.Rows[y];
                        Vector128<float>* pRow = (Vector128<float>*)rowRegion.Ptr;

                        for (int x = dst.Width; x > 0; x--)
                        {
                            // The pixel is loaded whole before the store, so overwriting it in
                            // place leaves the remaining dot products unaffected.
                            Vector128<float> v1 = Vector128.Load<float>((float*)pRow);
                            float r = Vector128.Dot(v1, k1);
                            float g = Vector128.Dot(v1, k2);
                            float b = Vector128.Dot(v1, k3);
                            float a = Vector128.Dot(v1, k4);
                            *pRow = Vector128.Create(r, g, b, a);
                            ++pRow;
                        }
                    }
                }
            }
        }
    }
}
