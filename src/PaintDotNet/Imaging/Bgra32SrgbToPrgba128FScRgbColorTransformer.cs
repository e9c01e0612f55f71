/*
 * Turns 8-bit BGRA sRGB pixels from a wrapped source into premultiplied 128-bit float pixels.
 * OnCopyPixels rents a pooled BGRA scratch region the size of the destination, fills it from the
 * source at the same offset, and converts it into the destination. The conversion makes one pass
 * over whole extents when both regions are contiguous, and goes row by row otherwise. The static
 * constructor builds a 512-entry float table once: the first 256 entries copy the sRGB-to-linear
 * table and the last 256 hold byte values divided by 255.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class Bgra32SrgbToPrgba128FScRgbColorTransformer
        : BitmapSourceBase<ColorPrgba128Float>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<ColorPrgba128Float> dst, Point2Int32 srcOffset)
        {
            using var srcTicket = RegionPtrPool.Shared.Use<ColorBgra32>(dst.Size, AllocationOptions.ZeroFillNotRequired);
            RegionPtr<ColorBgra32> srcRegion = srcTicket.Region;
            this.source.CopyPixels(srcRegion, srcOffset);
            ConvertSrgbUI8ToScRgbF32(dst, srcRegion);
        }

        private static void ConvertSrgbUI8ToScRgbF32(RegionPtr<ColorPrgba128Float> dstF32, RegionPtr<ColorBgra32> srcUI8)
        {
            // Sizes must match, because both paths walk the two regions in lockstep.
            RegionPtr.VerifyEqualSizes(dstF32, srcUI8);

            if (dstF32.IsContiguous && srcUI8.IsContiguous)
            {
                ConvertSrgbUI8ToScRgbF32Unchecked(dstF32.ContiguousExtent, srcUI8.ContiguousExtent);
            }
            else
            {
                RegionRowPtrEnumerator<ColorPrgba128Float, ColorBgra32> rowEnum = RegionPtr.EnumerateRowsMultiple(dstF32, srcUI8);
                
                while (rowEnum.MoveNext())
                {
                    ConvertSrgbUI8ToScRgbF32Unchecked(rowEnum.Current1, rowEnum.Current2);
                }
            }
        }

        private static void ConvertSrgbUI8ToScRgbF32(ExtentPtr<ColorPrgba128Float> dstF32, ExtentPtr<ColorBgra32> srcUI8)
        {
            ExtentPtr.VerifyEqualLengths(dstF32, srcUI8);
            ConvertSrgbUI8ToScRgbF32Unchecked(dstF32, srcUI8);
        }

        private static NativeAlloc<float> CreateSrgbUI8ToF32AndDivA255Table()
        {
            var table = NativeAlloc.New<float>(512, true);
            ReadOnlySpan<float> sourceTable = GammaHelpers.SrgbUI8ToLinearF32Table;
            sourceTable.CopyTo(table.Span.Slice(0, 256));

            for (int i = 256; i < 512; ++i)
            {
                // Entry 256 + v holds v / 255, so entry 511 holds 1.0 and entry 256 holds 0.
                table[i] = (float)((i - 256) / 255.0);
            }

            return table;
        }

        static Bgra32SrgbToPrgba128FScRgbColorTransformer()
        {
            srgbUI8ToF32AndDivA255Table = CreateSrgbUI8ToF32AndDivA255Table();
        }
    }
}
