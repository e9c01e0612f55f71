/*
 * Computes memory layouts for bitmap buffers and checks pixel-copy requests. Stride helpers round
 * row byte counts up to 4 bytes and, for allocations, to a SIMD width chosen from the hardware.
 * Buffer-size helpers count full strides for every row except the last, which takes only its pixel
 * bytes. Pointer helpers turn a scan0 pointer, stride and coordinates into row and pixel addresses
 * using 64-bit row offsets. Copy checks compare a requested rectangle with the source bounds and
 * the buffer size, and throw through [DoesNotReturn] helpers typed to match the caller's return.
 */
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using PaintDotNet.Interop;

namespace PaintDotNet.Imaging
{
    internal static partial class BitmapUtil
    {
        /// <summary>
        /// Gives the vector register width in bytes of the widest supported SIMD level: 64 for
        /// AVX-512, 32 for AVX2, otherwise 16. It is recomputed on each read.
        /// </summary>
        internal static int DefaultAlignment
        {
            get
            {
                // Either the x86 intrinsic flag or hardware acceleration of Vector512 is enough,
                // so a non-x86 platform with accelerated 512-bit vectors also gets 64 bytes.
                var isAvx512Supported =
                    Avx512F.IsSupported ||
                    Vector512.IsHardwareAccelerated;

                // (bits + 7) / 8 converts bits to bytes, rounding up: (512 + 7) / 8 = 64.
                const int avx512Alignment =
                    (512 + 7) / 8;

                if (isAvx512Supported)
                {
                    return avx512Alignment;
                }

                var isAvx2Supported =
                    Avx2.IsSupported ||
                    Vector256.IsHardwareAccelerated;

                if (isAvx2Supported)
                {
                    const int avx2Alignment =
                        (256 + 7) / 8;

                    return avx2Alignment;
                }

                const int otherAlignment =
                    (128 + 7) / 8;

                return otherAlignment;
            }
        }

        /// <summary>
        /// Throws only when srcRect lies entirely outside the source; a rectangle that overlaps it
        /// only partly passes without being clipped.
        /// </summary>
        internal static void ValidateCopyPixels(
            SizeInt32 srcSize,
            RectInt32 srcRect)
        {
            var srcBounds = new RectInt32(Point2Int32.Zero, srcSize);

            if (!srcBounds.IntersectsWith(srcRect))
            {
                ThrowOoRE(srcBounds, srcRect);
            }
        }

        [DoesNotReturn]
        internal static void ThrowOoRE(RectInt32 srcBounds, RectInt32 srcRect)
        {
            throw new ArgumentOutOfRangeException(
                $"srcRect ({srcRect}) is outside of the source's bounds ({srcBounds})");
        }

        /// <summary>
        /// Returns how many columns and rows can be copied starting at srcOffset in the source,
        /// clipped to both the source and the destination. Example: srcSize 100x80, srcOffset (90,
        /// 10), dstSize 20x20 gives width min(100 - 90, 20) = 10 and height min(80 - 10, 20) = 20,
        /// so 10x20.
        /// </summary>
        internal static SizeInt32 GetCopyPixelsSize(
            SizeInt32 dstSize,
            Point2Int32 srcOffset,
            SizeInt32 srcSize)
        {
            var srcBounds = new RectInt32(Point2Int32.Zero, srcSize);
            var posBounds = new RectInt32(srcOffset, dstSize);

            // Negative offsets are rejected even when the rectangle would still overlap the
            // source, and an offset at or past the source's far edge fails the intersection test.
            if (srcOffset.X < 0 || srcOffset.Y < 0 || !posBounds.IntersectsWith(srcBounds))
            {
                return ThrowSourceAreaOoRE(posBounds, srcBounds);
            }

            // Math.Max keeps the remaining extent from going negative.
            int actualCopyWidth = Math.Max(0, srcSize.Width - srcOffset.X);
            int actualCopyHeight = Math.Max(0, srcSize.Height - srcOffset.Y);

            int clampedCopyWidth = Math.Min(actualCopyWidth, dstSize.Width);
            int clampedCopyHeight = Math.Min(actualCopyHeight, dstSize.Height);

            return new SizeInt32(clampedCopyWidth, clampedCopyHeight);
        }

        /// <summary>
        /// Returns SizeInt32 only so that GetCopyPixelsSize can write "return
        /// ThrowSourceAreaOoRE(...)"; the method always throws.
        /// </summary>
        [DoesNotReturn]
        internal static SizeInt32 ThrowSourceAreaOoRE(RectInt32 sourceRect, RectInt32 sourceBounds)
        {
            throw new ArgumentOutOfRangeException(
                $"source area ({sourceRect}) does not start within the source's bounds ({sourceBounds})");
        }

        /// <summary>
        /// Wraps the caller's buffer in a RegionPtr sized to the requested area, or to the whole
        /// source when sourceArea is null. It returns that region together with the area's top-left
        /// corner in source coordinates. Unlike ValidateCopyPixels, the area must lie fully inside
        /// the source bounds.
        /// </summary>
        internal static unsafe (RegionPtr<T> region, Point2Int32 offset) GetRegionForCopyPixels<T>(
            SizeInt32 sourceSize,
            void* pBuffer,
            int bufferStride,
            uint bufferSize,
            in RectInt32? sourceArea)
            where T : unmanaged
        {
            var sourceBounds = new RectInt32(Point2Int32.Zero, sourceSize);
            RectInt32 sourceAreaNotNull;

            if (sourceArea.HasValue)
            {
                sourceAreaNotNull = sourceArea.GetValueOrDefault();

                if (!sourceBounds.Contains(sourceAreaNotNull))
                {
                    return ThrowOoRE<T>(sourceAreaNotNull, sourceSize);
                }
            }
            else
            {
                sourceAreaNotNull = sourceBounds;
            }

            // The region uses the caller's bufferStride and starts at pBuffer, so the area's
            // pixels are written from the start of the buffer rather than at their source offset.
            var region = new RegionPtr<T>((T*)pBuffer, sourceAreaNotNull.Size, bufferStride);

            // Throws InsufficientBufferException when the bytes the region spans at that stride
            // exceed the bufferSize the caller declared.
            if (region.BufferSize > bufferSize)
            {
                return ThrowIBE<T>(bufferSize, sourceAreaNotNull, region.BufferSize);
            }

            return (region, sourceAreaNotNull.Location);
        }

        /// <summary>
        /// Typed to match GetRegionForCopyPixels' return so it can be used in a return statement;
        /// it always throws.
        /// </summary>
        [DoesNotReturn]
        internal static (RegionPtr<T> region, Point2Int32 offset) ThrowOoRE<T>(RectInt32 sourceArea, SizeInt32 sourceSize)
            where T : unmanaged
        {
            throw new ArgumentOutOfRangeException(
                $"sourceArea ({sourceArea}) is out-of-bounds for the source size ({sourceSize})");
        }

        [DoesNotReturn]
        internal static (RegionPtr<T> region, Point2Int32 offset) ThrowIBE<T>(
            uint bufferSize,
            RectInt32 sourceArea,
            nint regionBufferSize)
            where T : unmanaged
        {
            throw new InsufficientBufferException(
                $"bufferSize ({bufferSize}) is insufficient for the sourceArea ({sourceArea}) ({regionBufferSize})");
        }

        /// <summary>
        /// y * stride is computed in 64 bits so a large row index does not overflow before the
        /// pointer add. For example, y = 40,000 with stride 65,536 gives 2,621,440,000, which is
        /// past int.MaxValue. A negative stride moves the pointer backward.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetRowPointer<TPixel>(TPixel* pScan0, int stride, int y)
            where TPixel : unmanaged
        {
            long byteOffsetL = (long)y * stride;
            TPixel* p = (TPixel*)((nint)pScan0 + (nint)byteOffsetL);
            return p;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void* GetRowPointer(void* pScan0, int stride, int y)
        {
            long byteOffsetL = (long)y * stride;
            void* p = (void*)((nint)pScan0 + (nint)byteOffsetL);
            return p;
        }

        /// <summary>
        /// Delegates to the byte-based overload, using sizeof(TPixel) as the pixel size.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointer<TPixel>(TPixel* pScan0, int stride, int x, int y)
            where TPixel : unmanaged
        {
            return (TPixel*)GetPointPointer(pScan0, stride, sizeof(TPixel), x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe TPixel* GetPointPointer<TPixel>(TPixel* pScan0, int stride, Point2Int32 pt)
            where TPixel : unmanaged
        {
            return GetPointPointer(pScan0, stride, pt.x, pt.y);
        }

        /// <summary>
        /// The row offset is computed in 64 bits by GetRowPointer, but the column offset x *
        /// bytesPerPixel is plain int arithmetic.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void* GetPointPointer(void* pScan0, int stride, int bytesPerPixel, int x, int y)
        {
            var pRow = (byte*)GetRowPointer(pScan0, stride, y);
            return pRow + (x * bytesPerPixel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe void* GetPointPointer(void* pScan0, int stride, int bytesPerPixel, Point2Int32 pt)
        {
            return GetPointPointer(pScan0, stride, bytesPerPixel, pt.x, pt.y);
        }

        /// <summary>
        /// Chooses a power-of-two strip height so that width times height stays near
        /// 2^desiredBufferElementsLog2 elements, but never below 2^minBufferHeightLog2 rows. With
        /// the defaults, a width whose rounded-up log2 is 10 gives 14 - 10 = 4, which is raised to
        /// 5, so 32 rows. A rounded log2 of 6 gives 8, so 256 rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int GetBufferingHeightLog2(SizeInt32 size, int desiredBufferElementsLog2 = 14, int minBufferHeightLog2 = 5)
        {
            int widthLog2 = Int32Util.Log2RoundUp(size.Width);
            int bufferHeightLog2 = desiredBufferElementsLog2 - widthLog2;
            return Math.Max(minBufferHeightLog2, bufferHeightLog2);
        }

        /// <summary>
        /// Returns how many rows of the given stride fit in 256 MB, and at least 1. With stride
        /// 40,000 that is 268,435,456 / 40,000 = 6,710 rows. stride must be nonzero, and a negative
        /// stride yields 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int GetLargeCopyHeight(int stride)
        {
            // 256 MB
            int largeCopySize = 256 * 1024 * 1024;
            return Math.Max(1, largeCopySize / stride);
        }

        /// <summary>
        /// Rounds up to a multiple of a power-of-two alignment using a mask: (13 + 3) &amp; ~3 =
        /// 16. checked turns an overflowing add into an OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetAlignedByteCountInt32(int byteCount, int byteAlignment)
        {
            return checked((byteCount + byteAlignment - 1) & ~(byteAlignment - 1));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static nuint GetAlignedByteCount(nuint byteCount, uint byteAlignment)
        {
            // The alignment is widened to nuint before complementing, so the mask keeps its upper
            // bits set on 64-bit targets.
            return checked((byteCount + byteAlignment - 1) & ~((nuint)byteAlignment - 1));
        }

        /// <summary>
        /// Packs width * bitsPerPixel bits into whole bytes, then rounds up to 4 bytes. For width
        /// 10 at 1 bpp, (10 + 7) &gt;&gt; 3 = 2, which becomes 4. For width 3 at 24 bpp, (72 + 7)
        /// &gt;&gt; 3 = 9, which becomes 12. The product is formed in long, and the narrowing to
        /// int is checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int GetMinStrideChecked(int width, int bitsPerPixel)
        {
            int t2 = checked((int)(((long)width * bitsPerPixel + 7L) >> 3));
            const int bufferAlignmentInt32 = 4;
            return GetAlignedByteCountInt32(t2, bufferAlignmentInt32);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe int GetMinStrideChecked<T>(int width)
            where T : unmanaged
        {
            // Throws OverflowException if the row byte count exceeds int.MaxValue.
            int t2 = checked(width * sizeof(T));
            const int bufferAlignmentInt32 = 4;
            return GetAlignedByteCountInt32(t2, bufferAlignmentInt32);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe int GetMinStrideUnchecked<T>(int width)
            where T : unmanaged
        {
            // Uses the same round-up-to-4 as the checked version, but overflow wraps silently.
            // Width 3 with 3-byte pixels gives (9 + 3) & ~3 = 12.
            return unchecked(width * sizeof(T) + 3) & ~3;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static unsafe int GetAllocationAlignment<T>()
            where T : unmanaged
        {
            // Pixels smaller than 4 bytes get 4-byte alignment; larger ones get the SIMD-width
            // DefaultAlignment.
            return sizeof(T) < 4 ? 4 : DefaultAlignment;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static int GetOptimalStrideChecked<T>(int width, int height, nuint bufferSize)
            where T : unmanaged
        {
            return GetOptimalStrideCheckedImpl<T>(width, height, bufferSize);
        }

        /// <summary>
        /// Picks a row stride for a width x height bitmap inside a buffer of bufferSize bytes. The
        /// tight stride wins when the buffer fits it exactly or when the image has at most 4096
        /// pixels. Otherwise the method tries an aligned square stride, then an aligned tight
        /// stride, then the plain tight stride, and throws if even that does not fit.
        /// </summary>
        private static unsafe int GetOptimalStrideCheckedImpl<T>(int width, int height, nuint bufferSize)
            where T : unmanaged
        {
            int tightStride = GetMinStrideChecked<T>(width);
            // A buffer of exactly height tight rows has no slack for padding, so alignment is not
            // attempted.
            if ((nint)bufferSize == height * (nint)tightStride)
            {
                return tightStride;
            }

            // If the image has at most 4096 pixels, just use the tight stride.
            if ((long)width * height <= 4096)
            {
                return tightStride;
            }

            int alignment = GetAllocationAlignment<T>();

            // Try to find a nice, square stride that's aligned.

            var numElements = bufferSize / (nuint)sizeof(T);

            // UInt32Util.Sqrt takes a uint, so the square attempt is skipped when the buffer holds
            // more than uint.MaxValue elements.
            if (numElements <= uint.MaxValue)
            {
                // n0 is the side of a square of elements that fits the buffer. Example with
                // 64-byte alignment: 4,000,000 bytes of 4-byte pixels is 1,000,000 elements, so n0
                // = 1000. Its 4000-byte row aligns to 4032, and 4032 * 1000 exceeds the buffer.
                // The method then falls through, and an 800x600 image gets 3200, the aligned tight
                // stride, because 3200 * 600 fits.
                var n0 = UInt32Util.Sqrt((uint)numElements);

                if (n0 >= width && n0 >= height)
                {
                    // The square layout is checked against n0 rows, not height rows.
                    int byteWidth = GetAlignedByteCountInt32(checked((int)n0 * sizeof(T)), alignment);
                    nuint actualBufferSize = (nuint)byteWidth * n0;
                    if (actualBufferSize <= bufferSize)
                    {
                        return byteWidth;
                    }
                }
            }
            
            // We can't do a square buffer that's aligned, so try to find any aligned stride.

            int alignedByteWidth = GetAlignedByteCountInt32(tightStride, alignment);
            // Keeps the tight row width but pads it to the allocation alignment, if height such
            // rows fit.
            if ((nuint)alignedByteWidth * (nuint)height <= bufferSize)
            {
                return alignedByteWidth;
            }

            // We can't make _any_ stride that's aligned, so just return the original.

            if ((nuint)tightStride * (nuint)height <= bufferSize)
            {
                return tightStride;
            }

            throw new ArgumentOutOfRangeException($"width={width:N0}, height={height:N0}, bufferSize={bufferSize:N0}");
        }

        /// <summary>
        /// Returns height times the tight, 4-byte-rounded stride.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetMinBufferSizeChecked<T>(int width, int height)
            where T : unmanaged
        {
            // Height, the stride and the nuint product are all checked.
            return checked((nuint)height * (nuint)GetMinStrideChecked<T>(width));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetMinBufferSizeUnchecked<T>(int width, int height)
            where T : unmanaged
        {
            // Overflow wraps silently instead of throwing.
            return unchecked((nuint)height * (nuint)GetMinStrideUnchecked<T>(width));
        }

        /// <summary>
        /// Pads the stride to the allocation alignment before multiplying. For example, a width of
        /// 100 with 4-byte pixels is 400 bytes, which becomes 448 at 64-byte alignment, then is
        /// multiplied by height.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetAlignedAllocBufferSizeChecked<T>(int width, int height)
            where T : unmanaged
        {
            int alignment = GetAllocationAlignment<T>();
            int stride = GetAlignedByteCountInt32(GetMinStrideChecked<T>(width), alignment);
            return checked((nuint)height * (nuint)stride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetAlignedAllocBufferSizeChecked<T>(SizeInt32 size)
            where T : unmanaged
        {
            return GetAlignedAllocBufferSizeChecked<T>(size.width, size.height);
        }

        /// <summary>
        /// Counts a full stride for every row but the last, which contributes only its pixel bytes.
        /// For width 10, height 3, stride 32 at 24 bpp: 2 * 32 + (240 + 7) &gt;&gt; 3 = 64 + 30 =
        /// 94. In the checked context a height of 0 or a negative stride fails the conversion to an
        /// unsigned type and throws OverflowException.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetBufferSize(int width, int height, int stride, int bitsPerPixel)
        {
            var fullRowsSize = checked((ulong)(height - 1) * (uint)stride);
            var lastRowSize = checked(((ulong)width * (uint)bitsPerPixel + 7) >> 3);
            return checked((nuint)(fullRowsSize + lastRowSize));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static nuint GetBufferSize(SizeInt32 size, int stride, int bitsPerPixel)
        {
            return GetBufferSize(size.width, size.height, stride, bitsPerPixel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static nuint GetBufferSize(int width, int height, int stride, in PixelFormat pixelFormat)
        {
            return GetBufferSize(width, height, stride, pixelFormat.GetBitsPerPixel());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static nuint GetBufferSize(SizeInt32 size, int stride, in PixelFormat pixelFormat)
        {
            return GetBufferSize(size.width, size.height, stride, in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe nuint GetBufferSize<TPixel>(
            int width,
            int height,
            int stride)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Derives bits per pixel from the pixel type's size in bytes times 8.
            return GetBufferSize(width, height, stride, sizeof(TPixel) * 8);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static nuint GetBufferSize<TPixel>(
            SizeInt32 size,
            int stride)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return GetBufferSize<TPixel>(size.Width, size.Height, stride);
        }

        /// <summary>
        /// Same size as GetBufferSize, but throws OverflowException if it exceeds uint.MaxValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static uint GetBufferSize32(int width, int height, int stride, int bitsPerPixel)
        {
            var result = GetBufferSize(width, height, stride, bitsPerPixel);
            return checked((uint)result);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static uint GetBufferSize32(SizeInt32 size, int stride, int bitsPerPixel)
        {
            return GetBufferSize32(size.width, size.height, stride, bitsPerPixel);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint GetBufferSize32(int width, int height, int stride, in PixelFormat pixelFormat)
        {
            return GetBufferSize32(width, height, stride, pixelFormat.GetBitsPerPixel());
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint GetBufferSize32(SizeInt32 size, int stride, in PixelFormat pixelFormat)
        {
            return GetBufferSize32(size.width, size.height, stride, in pixelFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static unsafe uint GetBufferSize32<TPixel>(
            int width,
            int height,
            int stride)
            where TPixel : unmanaged
        {
            return GetBufferSize32(width, height, stride, sizeof(TPixel) * 8);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static uint GetBufferSize32<TPixel>(
            SizeInt32 size,
            int stride)
            where TPixel : unmanaged
        {
            return GetBufferSize32<TPixel>(size.width, size.height, stride);
        }
    }
}
