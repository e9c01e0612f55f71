/*
 * Shrinks a one-byte-per-pixel alpha image to a quarter of its width and height by averaging each
 * 4x4 block of source pixels into one output pixel. The constructor takes its own references to
 * the source and to its mask-from-scans interface, and rejects sizes that are not multiples of 4.
 * Dispose releases both references. RenderImpl works on four source rows at once for each output
 * row. It uses 256-bit vectors for 8 output pixels per step when they are hardware accelerated,
 * then 128-bit vectors for 4, then a scalar loop for the rest.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Scales a (source) image by one fourth with a box filter.
    /// </summary>
    /// <remarks>
    /// The width and height of <see cref="Source"/> must be multiples of 4.
    /// </remarks>
    internal sealed class ResizeBoxFilterOneFourthAlpha8BitmapSource
        : BitmapSourceBase<ColorAlpha8>,
          IBitmapSourceTransform<ColorAlpha8>
    {
        private IBitmapSource<ColorAlpha8>? source;
        private IMaskFromScansBitmapSource? maskFromScansSource;

        /// <summary>
        /// The output size is the source size divided by 4, so 640x480 gives 160x120; the
        /// multiple-of-4 check means the integer division drops no source pixels.
        /// </summary>
        private ResizeBoxFilterOneFourthAlpha8BitmapSource(IBitmapSource<ColorAlpha8> source)
            : base(new SizeInt32(source.Size.Width / 4, source.Size.Height / 4))
        {
            this.source = source.CreateRefT<ColorAlpha8>();
            this.maskFromScansSource = this.source.TryCreateRef<IMaskFromScansBitmapSource>();

            if ((source.Size.Width & 3) != 0 || (source.Size.Height & 3) != 0)
            {
                throw new ArgumentException($"{nameof(source)} must have a width and height that are multiples of 4");
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            DisposableUtil.Free(ref this.maskFromScansSource, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<ColorAlpha8> Source => this.source!;

        /// <summary>
        /// src must be four times as wide and tall as dst, because every output byte consumes a 4x4
        /// block and the source pointers advance 4 bytes for each output byte.
        /// </summary>
        private static unsafe void RenderImpl(RegionPtr<ColorAlpha8> dst, RegionPtr<ColorAlpha8> src)
        {
            int dstSkip = dst.Stride - dst.Width;

            // After a row pass each source pointer has moved src.Width bytes along its own row, so
            // this jumps to the start of the next group of four rows; with stride 64 and width 48
            // it is 64 - 48 + 192 = 208, and 48 + 208 = 256, the start of row 4.
            int srcSkip = src.Stride - (int)src.Width + src.Stride * 3;

            byte* dstPtr = (byte*)dst.Ptr;
            byte* p0 = (byte*)src.Ptr;
            byte* p1 = p0 + src.Stride;
            byte* p2 = p1 + src.Stride;
            byte* p3 = p2 + src.Stride;

            for (int y = 0, yEnd = dst.Height; y < yEnd; y++)
            {
                int dstRemaining = dst.Width;

                if (System.Runtime.Intrinsics.Vector256.IsHardwareAccelerated)
                {
                    while (dstRemaining >= 8)
                    {
                        var bytes0 = Vector256.Load(p0);
                        var bytes1 = Vector256.Load(p1);
                        var bytes2 = Vector256.Load(p2);
                        var bytes3 = Vector256.Load(p3);

                        var (lo0, hi0) = Vector256.Widen(bytes0);
                        var (lo1, hi1) = Vector256.Widen(bytes1);
                        var (lo2, hi2) = Vector256.Widen(bytes2);
                        var (lo3, hi3) = Vector256.Widen(bytes3);

                        // Widening to 16 bits lets four rows add without overflow; each column sum
                        // is at most 4 * 255 = 1020.
                        var sumLo = lo0 + lo1 + lo2 + lo3;
                        var sumHi = hi0 + hi1 + hi2 + hi3;

                        var sumHAdd = VectorUtil.HorizontalAddWithin128BitLanes(sumLo.AsInt16(), sumHi.AsInt16()).AsUInt16();
                        // Two pairwise horizontal adds turn the column sums into 4x4 block sums,
                        // which are at most 4080 and so still fit the signed 16-bit view.
                        var sum = VectorUtil.HorizontalAddWithin128BitLanes(sumHAdd.AsInt16()).AsUInt16();

                        // The pairwise adds work within each 128-bit half, so the block sums end
                        // up split between the halves; indices 0,1,8,9,2,3,10,11 gather the eight
                        // of them into the lower half in column order.
                        var sumShuffled = Vector256.Shuffle(sum, Vector256.Create((ushort)0, 1, 8, 9, 2, 3, 10, 11, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue, ushort.MaxValue));

                        // Adding 8 before the right shift by 4 divides by 16 and rounds to
                        // nearest: a sum of 24 gives (24 + 8) >> 4 = 2, and 4080 gives 255, so the
                        // result fits a byte.
                        var averageLoHi = Vector128.ShiftRightLogical(Vector128.Add(sumShuffled.GetLower(), Vector128.Create((ushort)8)), 4);

                        var dstBytes = Vector128.Narrow(averageLoHi, Vector128<ushort>.Zero);
                        Unsafe.AsRef<ulong>(dstPtr) = dstBytes.AsUInt64().ToScalar();

                        dstPtr += 8;
                        p0 += 32;
                        p1 += 32;
                        p2 += 32;
                        p3 += 32;

                        dstRemaining -= 8;
                    }
                }

                // This is the same scheme on 16 bytes per row, giving 4 blocks and one 32-bit
                // store; the block sums already come out in order, so no shuffle is needed.
                while (dstRemaining >= 4)
                {
                    var bytes0 = Vector128.Load(p0);
                    var bytes1 = Vector128.Load(p1);
                    var bytes2 = Vector128.Load(p2);
                    var bytes3 = Vector128.Load(p3);

                    var (lo0, hi0) = Vector128.Widen(bytes0);
                    var (lo1, hi1) = Vector128.Widen(bytes1);
                    var (lo2, hi2) = Vector128.Widen(bytes2);
                    var (lo3, hi3) = Vector128.Widen(bytes3);

                    var sumLo = lo0 + lo1 + lo2 + lo3;
                    var sumHi = hi0 + hi1 + hi2 + hi3;

                    var sumHAdd = VectorUtil.HorizontalAdd(sumLo.AsInt16(), sumHi.AsInt16()).AsUInt16();
                    var sum = VectorUtil.HorizontalAdd(sumHAdd.AsInt16()).AsUInt16();

                    var averageLoHi = Vector128.ShiftRightLogical(Vector128.Add(sum, Vector128.Create((ushort)8)).AsUInt16(), 4);

                    var dstBytes = Vector128.Narrow(averageLoHi, Vector128<ushort>.Zero);
                    Unsafe.AsRef<uint>(dstPtr) = dstBytes.AsUInt32().ToScalar();

                    dstPtr += 4;
                    p0 += 16;
                    p1 += 16;
                    p2 += 16;
                    p3 += 16;

                    dstRemaining -= 4;
                }

                for (; dstRemaining > 0; dstRemaining--)
                {
                    uint bytes0 = Unsafe.AsRef<uint>(p0);
                    uint bytes1 = Unsafe.AsRef<uint>(p1);
                    uint bytes2 = Unsafe.AsRef<uint>(p2);
                    uint bytes3 = Unsafe.AsRef<uint>(p3);

                    // The masks split each row's four bytes into two pairs in 16-bit fields, so
                    // four rows add without carries crossing fields; the odd bytes are summed in
                    // 64 bits because four values up to 0xff00ff00 overflow 32 bits.
                    uint loSum = (bytes0 & 0x00ff00ffu) + (bytes1 & 0x00ff00ffu) + (bytes2 & 0x00ff00ffu) + (bytes3 & 0x00ff00ffu);
                    uint hiSum = (uint)(((ulong)(bytes0 & 0xff00ff00u) + (bytes1 & 0xff00ff00u) + (bytes2 & 0xff00ff00u) + (bytes3 & 0xff00ff00u)) >> 8);

                    uint sum = loSum + hiSum;
                    // Each 16-bit half now holds up to 2040, and adding the halves gives the block
                    // sum of at most 4080.
                    uint sumLo = (sum & 0x0000ffffu) + (sum >> 16);

                    uint averageLo = (sumLo + 8) >> 4;
                    Unsafe.AsRef<byte>(dstPtr) = (byte)averageLo;

                    dstPtr += 1;
                    p0 += 4;
                    p1 += 4;
                    p2 += 4;
                    p3 += 4;
                }

                dstPtr += dstSkip;
                p0 += srcSkip;
                p1 += srcSkip;
                p2 += srcSkip;
                p3 += srcSkip;
            }
        }
    }
}
