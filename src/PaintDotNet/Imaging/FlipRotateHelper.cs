/*
 * Flips pixel regions in place, either horizontally or vertically, and spreads the rows across
 * threads with Parallel.For. A horizontal flip reverses each row by swapping pixels from both ends
 * inward. A vertical flip swaps whole rows as raw bytes, using the widest vector loads first and
 * then narrower ones. Each parallel iteration touches only its own row or pair of rows.
 */
using PointerToolkit;
using System;
using System.Runtime.Intrinsics;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging
{
    internal static unsafe class FlipRotateHelper
    {
        public static void FlipInPlace<TPixel>(RegionPtr<TPixel> region, FlipType flipType)
            where TPixel : unmanaged
        {
            // Any flip type other than Horizontal or Vertical throws.
            switch (flipType)
            {
                case FlipType.Horizontal:
                    FlipHorizontalInPlace(region);
                    break;

                case FlipType.Vertical:
                    FlipVerticalInPlace(region);
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(flipType, nameof(flipType));
            }
        }

        public static void FlipHorizontalInPlace<TPixel>(RegionPtr<TPixel> region)
            where TPixel : unmanaged
        {
            // For width 0, rightX is -1, so right starts below left and no swap runs.
            int rightX = region.Width - 1;

            Parallel.For(
                0,
                region.Height,
                y =>
                {
                    TPixel* left = region.GetAddressOfElement(0, y);
                    TPixel* right = region.GetAddressOfElement(rightX, y);

                    // The pointers meet in the middle, so for width 5 the pairs (0,4) and (1,3)
                    // are swapped and pixel 2 stays in place.
                    while (left < right)
                    {
                        TPixel temp = *left;
                        *left = *right;
                        *right = temp;

                        ++left;
                        --right;
                    }
                });
        }

        /// <summary>
        /// Only the top half of the rows is iterated. Row y is paired with row Height - 1 - y, so
        /// with an odd height the middle row is left as it is.
        /// </summary>
        public static void FlipVerticalInPlace<TPixel>(RegionPtr<TPixel> region)
            where TPixel : unmanaged
        {
            // The swap counts bytes, not pixels, so pixels of any size can be swapped with
            // byte-wide vectors.
            nint rowByteLength = (nint)sizeof(TPixel) * region.Width;

            Parallel.For(
                0,
                region.Height / 2,
                y =>
                {
                    TPixel* top = region.GetAddressOfElement(0, y);
                    TPixel* bottom = region.GetAddressOfElement(0, region.Height - y - 1);
                    nint byteCount = rowByteLength;

                    // Each stage handles as many full vectors as fit and passes the remainder
                    // down. For a row of 40 bytes with 256-bit support, one 32-byte swap runs,
                    // followed by 8 single-byte swaps.
                    if (Vector512.IsHardwareAccelerated)
                    {
                        for (; byteCount >= Vector512<byte>.Count; byteCount -= Vector512<byte>.Count)
                        {
                            Vector512<int> tempV = Vector512.Load((int*)top);
                            Vector512.Load((int*)bottom).Store((int*)top);
                            tempV.Store((int*)bottom);

                            // The pointers are typed as TPixel*, so they are advanced by byte
                            // offsets to keep them in step with byteCount.
                            top = UnsafePtr.AddByteOffset(top, Vector512<byte>.Count);
                            bottom = UnsafePtr.AddByteOffset(bottom, Vector512<byte>.Count);
                        }
                    }

                    if (Vector256.IsHardwareAccelerated)
                    {
                        for (; byteCount >= Vector256<byte>.Count; byteCount -= Vector256<byte>.Count)
                        {
                            Vector256<int> tempV = Vector256.Load((int*)top);
                            Vector256.Load((int*)bottom).Store((int*)top);
                            tempV.Store((int*)bottom);

                            top = UnsafePtr.AddByteOffset(top, Vector256<byte>.Count);
                            bottom = UnsafePtr.AddByteOffset(bottom, Vector256<byte>.Count);
                        }
                    }

                    // This 16-byte stage runs whether or not hardware acceleration is reported.
                    for (; byteCount >= Vector128<byte>.Count; byteCount -= Vector128<byte>.Count)
                    {
                        Vector128<int> tempV = Vector128.Load((int*)top);
                        Vector128.Load((int*)bottom).Store((int*)top);
                        tempV.Store((int*)bottom);

                        top = UnsafePtr.AddByteOffset(top, Vector128<byte>.Count);
                        bottom = UnsafePtr.AddByteOffset(bottom, Vector128<byte>.Count);
                    }

                    // Handles any tail shorter than 16 bytes one byte at a time.
                    for (; byteCount > 0; --byteCount)
                    {
                        byte temp = *(byte*)top;
                        *(byte*)top = *(byte*)bottom;
                        *(byte*)bottom = temp;

                        top = UnsafePtr.AddByteOffset(top, 1);
                        bottom = UnsafePtr.AddByteOffset(bottom, 1);
                    }
                });
        }
    }
}
