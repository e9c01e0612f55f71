/*
 * Stores a one-bit-per-pixel image by packing 32 pixels into each uint segment of an allocated
 * ColorBgra32 bitmap. Each row holds (width + 31) >> 5 segments, and pixel x lives in segment x >>
 * 5 at bit x & 31. The constructors allocate or copy that buffer and cache its start pointer and
 * stride, and every accessor and bulk operation walks memory through those two values.
 * Serialization always saves width and height. The rows are then saved either as uint arrays or,
 * under a DeferredFormatter, as raw bytes written in FinishSerialization and read back in
 * FinishDeserialization. Fill, Invert, And, Or and Xor work on whole segments through BitSpan, and
 * SequenceEqual ignores the bits past Width in each row's last segment.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Serialization;

namespace PaintDotNet.Rendering
{
    [Serializable]
    internal sealed unsafe class BiLevelBitmap
        : RefTrackedObject,
        IBiLevelBitmap,
        ICloneable,
        ISerializable,
        IDeferredSerializable
    {
        /// <summary>
        /// Backing storage, in which each ColorBgra32 pixel is used only as a 32-bit container
        /// holding 32 bilevel pixels.
        /// </summary>
        private ILockedBitmap<ColorBgra32> bitmap;
        [NonSerialized]
        private readonly int bitWidth;
        [NonSerialized]
        private readonly int ui32Width;
        private readonly int height;
        [NonSerialized]
        private uint* pScan0;
        [NonSerialized]
        private readonly int stride;

        public BiLevelBitmap(int width, int height)
        {
            // Rounds up so that a partial last group of pixels still gets a whole segment: width
            // 32 needs 1 segment and width 33 needs 2.
            this.ui32Width = (width + 31) >> 5;
            this.bitWidth = width;
            this.height = height;
            // Height reads this.height, so the field must be assigned before this line. One
            // ColorBgra32 pixel is allocated per segment.
            this.bitmap = BitmapAllocator.Allocate<ColorBgra32>(ui32Width, Height);
            this.pScan0 = (uint*)bitmap.Buffer;
            this.stride = bitmap.BufferStride;
        }

        public BiLevelBitmap(SizeInt32 size)
            : this(size.Width, size.Height)
        {
        }

        private BiLevelBitmap(BiLevelBitmap cloneFrom)
        {
            this.ui32Width = cloneFrom.ui32Width;
            this.bitWidth = cloneFrom.bitWidth;
            this.height = cloneFrom.height;
            // Copies the pixel data, so the clone shares no storage with the original. Stride is
            // read from the new buffer rather than copied.
            this.bitmap = BitmapAllocator.Copy(cloneFrom.bitmap);
            this.pScan0 = (uint*)bitmap.Buffer;
            this.stride = bitmap.BufferStride;
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private BiLevelBitmap(SerializationInfo info, StreamingContext context)
        {
            this.bitWidth = info.GetValue<int>("width");
            // Derives the segment count from the stored width the same way the public constructor
            // does.
            this.ui32Width = (this.bitWidth + 31) >> 5;
            this.height = info.GetValue<int>("height");
            this.bitmap = BitmapAllocator.Allocate<ColorBgra32>(ui32Width, Height);
            this.pScan0 = (uint*)bitmap.Buffer;
            this.stride = bitmap.BufferStride;

            // A missing "deferred" entry counts as false, so such data takes the inline rows path.
            SerializationEntry? deferredEntry = info.TryGetEntry("deferred");
            bool isDeferred = deferredEntry.HasValue && Convert.ToBoolean(deferredEntry.Value.Value, CultureInfo.InvariantCulture);

            // Under a DeferredFormatter the row data is not in info; it is filled in later when
            // FinishDeserialization reads it from the stream.
            if (isDeferred && context.Context is DeferredFormatter formatter)
            {
                formatter.AddDeferredObject(this);
            }
            else
            {
                uint[][] rows = info.GetValue<uint[][]>("rows");
                for (int y = 0; y < this.height; ++y)
                {
                    // Each stored row must have exactly ui32Width segments, or the data is
                    // rejected.
                    if (rows[y].Length != this.ui32Width)
                    {
                        throw new FormatException();
                    }

                    RegionPtr<ColorBgra32> bitmapPtr = bitmap.AsRegionPtr();
                    ColorBgra32* pRow = bitmapPtr.GetAddressOfRow(y);

                    fixed (uint* pRowArray = rows[y])
                    {
                        // Copies ui32Width * 4 bytes into row y and leaves any stride padding
                        // after them untouched.
                        BufferUtil.Copy(
                            pRow,
                            pRowArray,
                            this.ui32Width * (nint)sizeof(uint));

                        rows[y] = null!;
                    }
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reads Height rows of ui32Width * 4 bytes each, top to bottom, in the same order
        /// FinishSerialization writes them. ReadExactly throws if the stream ends early.
        /// </summary>
        void IDeferredSerializable.FinishDeserialization(Stream input, DeferredFormatter formatter)
        {
            for (int y = 0; y < Height; ++y)
            {
                Span<uint> rowSpan = GetRowSegmentsSpan(y);
                input.ReadExactly(rowSpan.Cast<uint, byte>());
            }
        }

        /// <summary>
        /// The "deferred" flag written here decides which path the deserialization constructor
        /// takes.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("width", this.bitWidth);
            info.AddValue("height", this.height);

            if (context.Context is DeferredFormatter formatter)
            {
                info.AddValue("deferred", true);

                formatter.AddDeferredObject(this);
            }
            else
            {
                uint[][] rows = new uint[this.height][];
                for (int y = 0; y < this.height; ++y)
                {
                    ReadOnlySpan<uint> rowSpan = GetRowSegmentsSpan(y);
                    // ToArray copies the row, so the saved arrays do not point into the unmanaged
                    // buffer.
                    rows[y] = rowSpan.ToArray();
                }

                info.AddValue("rows", rows);
            }
        }

        /// <summary>
        /// Writes the segments in machine byte order straight from memory, so the stream holds rows
        /// of ui32Width * 4 bytes with no stride padding.
        /// </summary>
        void IDeferredSerializable.FinishSerialization(Stream output, DeferredFormatter formatter)
        {
            for (int y = 0; y < Height; ++y)
            {
                ReadOnlySpan<uint> rowSpan = GetRowSegmentsSpan(y);
                output.Write(rowSpan.Cast<uint, byte>());
            }
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.bitmap, disposing);
            // Clears the cached pointer so it no longer refers to the freed buffer.
            this.pScan0 = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Compares pixel values only. It checks width and height, then the whole segments, then
        /// only the in-range low bits of each row's last segment. For example, width 70 gives w32 =
        /// 2 whole segments compared directly and wbits = 6, so segment 2 of each row is compared
        /// under mask 0x3F.
        /// </summary>
        public bool SequenceEqual(BiLevelBitmap other)
        {
            VerifyNotDisposed();

            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            other.VerifyNotDisposed();

            if (Width != other.Width || Height != other.Height)
            {
                return false;
            }

            int wbits = this.bitWidth % 32;
            int w32 = this.bitWidth / 32;
            SizeInt32 w32Size = new(w32, Height);

            // Views the buffer as uints and keeps only the w32 whole segments of each row.
            RegionPtr<uint> ourUInt32Ptr = 
                this.bitmap.AsRegionPtr().Cast<uint>().Slice(w32Size);

            RegionPtr<uint> theirUInt32Ptr =
                other.bitmap.AsRegionPtr().Cast<uint>().Slice(w32Size);

            bool areEqual = PixelKernels.ArePixelsEqual(ourUInt32Ptr, theirUInt32Ptr);

            if (areEqual && wbits > 0)
            {
                // This one-column rectangle at segment index ui32Width - 1 selects the partial
                // last segment of every row.
                RectInt32 lastRect = new(this.ui32Width - 1, 0, 1, Height);

                RegionPtr<uint> ourLastPtr =
                    this.bitmap.AsRegionPtr().Cast<uint>().Slice(lastRect);
                
                RegionPtr<uint> theirLastPtr =
                    other.bitmap.AsRegionPtr().Cast<uint>().Slice(lastRect);

                // Keeps the low wbits bits, which are the pixels inside Width. The remaining bits
                // are padding that Invert and the bitwise operations can change.
                uint ourMask = (1U << wbits) - 1U;

                for (int y = 0; y < Height; ++y)
                {
                    uint ourValue = ourLastPtr[0, y];
                    uint theirValue = theirLastPtr[0, y];

                    uint ourAlpha = ourValue & ourMask;
                    uint theirAlpha = theirValue & ourMask;

                    if (ourAlpha != theirAlpha)
                    {
                        areEqual = false;
                        break;
                    }
                }
            }

            return areEqual;
        }

        public BiLevelBitmap Clone()
        {
            VerifyNotDisposed();

            return new BiLevelBitmap(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public bool this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.Get(x, y);

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => this.Set(x, y, value);
        }

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.bitWidth;
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.height;
        }

        public SizeInt32 Size
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => new(Width, Height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private bool CheckOffset(int x, int y)
        {
            // Casting to uint folds the negative test into one compare: x = -1 becomes 4294967295,
            // which is never below bitWidth.
            return unchecked((uint)x < this.bitWidth) && unchecked((uint)y < this.height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void VerifyOffset(int x, int y)
        {
            if (!CheckOffset(x, y))
            {
                throw new ArgumentOutOfRangeException("x,y");
            }
        }

        /// <summary>
        /// Calls to this method are removed unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void AssertOffset(int x, int y)
        {
            Debug.Assert(CheckOffset(x, y));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(bool newValue)
        {
            Fill(new RectInt32(0, 0, Size), newValue);
        }

        /// <summary>
        /// Checks only the top-left and bottom-right pixels, so rect must be non-empty and lie
        /// fully inside the bitmap. An empty rect at the origin fails the second check.
        /// </summary>
        public void Fill(RectInt32 rect, bool newValue)
        {
            VerifyNotDisposed();
            VerifyOffset(rect.Left, rect.Top);
            int bottom = rect.Bottom;
            VerifyOffset(rect.Right - 1, bottom - 1);

            int width = this.ui32Width;
            int stride = this.stride;
            // Starts at rect's first row. Each step then adds stride bytes, not ui32Width
            // segments, so row padding is skipped.
            uint* pRow = BitmapUtil.GetRowPointer(pScan0, stride, rect.y);

            for (int y = rect.y; y < bottom; ++y)
            {
                Span<uint> rowSpan = new(pRow, width);
                BitSpan bitRowSpan = BitSpan.FromUInt32Span(rowSpan);

                // Sets rect.width bits starting at bit rect.x across the row's segments.
                bitRowSpan.Fill(rect.x, rect.width, newValue);

                pRow = (uint*)((byte*)pRow + stride);
            }

            return;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private uint* GetSegmentPointerUnchecked(int x, int y)
        {
            // x >> 5 picks the segment column, and callers use x & 31 for the bit inside it. For
            // example, x = 40 gives segment 1, bit 8.
            return BitmapUtil.GetPointPointer(pScan0, stride, x >> 5, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Get(int x, int y)
        {
            VerifyOffset(x, y);
            return GetUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetUnchecked(int x, int y)
        {
            uint segment = *GetSegmentPointerUnchecked(x, y);
            return BitHelper.HasFlag(segment, x & 31);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpan(int y)
        {
            // Validates only y; passing x = 0 reduces the check to the row range, though it also
            // requires Width > 0.
            VerifyOffset(0, y);
            return GetRowSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpanUnchecked(int y)
        {
            return BitSpan.FromUInt32Span(GetRowSegmentsSpanUnchecked(y));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpan(int y)
        {
            VerifyOffset(0, y);
            return GetRowSegmentsSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpanUnchecked(int y)
        {
            // The span covers all ui32Width segments, so it includes the unused bits past Width in
            // the last segment.
            return new(BitmapUtil.GetRowPointer(pScan0, stride, y), this.ui32Width);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(int x, int y, bool newValue)
        {
            VerifyOffset(x, y);
            SetUnchecked(x, y, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUnchecked(int x, int y, bool newValue)
        {
            // Reads and rewrites the whole 32-bit segment that holds the pixel.
            uint* pSegment = GetSegmentPointerUnchecked(x, y);
            *pSegment = BitHelper.SetFlag(*pSegment, x & 31, newValue);
        }

        public void Invert()
        {
            VerifyNotDisposed();

            int width = this.ui32Width;
            int stride = this.stride;
            int height = this.height;
            SpanChunkEnumerator<uint> chunkEnumerator;

            // When rows have no padding, the buffer is one run of ui32Width * Height segments,
            // which SpanChunkEnumerator splits into spans. Otherwise rows are walked one at a time
            // using stride.
            if (stride == (width * 4))
            {
                chunkEnumerator = new(pScan0, (nuint)width * (nuint)height);
                while (chunkEnumerator.MoveNext())
                {
                    BitSpan chunkSpan = BitSpan.FromUInt32Span(chunkEnumerator.Current);
                    chunkSpan.Invert();
                }
            }
            else
            {
                uint* pRow = BitmapUtil.GetRowPointer(this.pScan0, stride, 0);

                for (int y = 0; y < height; ++y)
                {
                    Span<uint> rowSpan = new(pRow, width);
                    BitSpan bitRowSpan = BitSpan.FromUInt32Span(rowSpan);

                    bitRowSpan.Invert();

                    pRow = (uint*)((byte*)pRow + stride);
                }
            }
        }

        /// <summary>
        /// Combines other into this bitmap over the overlap of the two sizes, counted in whole
        /// segments and rows; other is only read. A null other throws when its VerifyNotDisposed is
        /// called.
        /// </summary>
        public void And(BiLevelBitmap other)
        {
            VerifyNotDisposed();
            other.VerifyNotDisposed();

            uint* p0Scan0 = this.pScan0;
            int stride0 = this.stride;
            uint* p1Scan0 = other.pScan0;
            int stride1 = other.stride;
            // The overlap width is measured in segments. Widths 40 and 60 both give 2 segments, so
            // all 64 bit positions of each row are combined.
            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);

            // The flat path requires both buffers to be packed with the same stride, so segment i
            // of one lines up with segment i of the other.
            if (stride0 == width * 4 && stride1 == stride0)
            {
                SpanChunkEnumerator<uint> enum0 = new(p0Scan0, (nuint)width * (nuint)height);
                SpanChunkEnumerator<uint> enum1 = new(p1Scan0, (nuint)width * (nuint)height);

                while (enum0.MoveNext() && enum1.MoveNext())
                {
                    BitSpan span0 = BitSpan.FromUInt32Span(enum0.Current);
                    BitSpan span1 = BitSpan.FromUInt32Span(enum1.Current);
                    span0.And(span1);
                }
            }
            else
            {
                uint* pRow0 = BitmapUtil.GetRowPointer(p0Scan0, stride0, 0);
                uint* pRow1 = BitmapUtil.GetRowPointer(p1Scan0, stride1, 0);

                for (int y = 0; y < height; ++y)
                {
                    BitSpan bitRowSpan0 = BitSpan.FromUInt32Span(new Span<uint>(pRow0, width));
                    BitSpan bitRowSpan1 = BitSpan.FromUInt32Span(new Span<uint>(pRow1, width));

                    bitRowSpan0.And(bitRowSpan1);

                    pRow0 = (uint*)((byte*)pRow0 + stride0);
                    pRow1 = (uint*)((byte*)pRow1 + stride1);
                }
            }
        }

        /// <summary>
        /// Follows the same overlap and layout rules as And, with bitwise OR stored into this
        /// bitmap.
        /// </summary>
        public void Or(BiLevelBitmap other)
        {
            VerifyNotDisposed();
            other.VerifyNotDisposed();

            uint* p0Scan0 = this.pScan0;
            int stride0 = this.stride;
            uint* p1Scan0 = other.pScan0;
            int stride1 = other.stride;
            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);

            if (stride0 == width * 4 && stride1 == stride0)
            {
                SpanChunkEnumerator<uint> enum0 = new(p0Scan0, (nuint)width * (nuint)height);
                SpanChunkEnumerator<uint> enum1 = new(p1Scan0, (nuint)width * (nuint)height);

                while (enum0.MoveNext() && enum1.MoveNext())
                {
                    BitSpan span0 = BitSpan.FromUInt32Span(enum0.Current);
                    BitSpan span1 = BitSpan.FromUInt32Span(enum1.Current);
                    span0.Or(span1);
                }
            }
            else
            {
                uint* pRow0 = BitmapUtil.GetRowPointer(p0Scan0, stride0, 0);
                uint* pRow1 = BitmapUtil.GetRowPointer(p1Scan0, stride1, 0);

                for (int y = 0; y < height; ++y)
                {
                    BitSpan bitRowSpan0 = BitSpan.FromUInt32Span(new Span<uint>(pRow0, width));
                    BitSpan bitRowSpan1 = BitSpan.FromUInt32Span(new Span<uint>(pRow1, width));

                    bitRowSpan0.Or(bitRowSpan1);

                    pRow0 = (uint*)((byte*)pRow0 + stride0);
                    pRow1 = (uint*)((byte*)pRow1 + stride1);
                }
            }
        }

        /// <summary>
        /// Follows the same overlap and layout rules as And, with bitwise XOR stored into this
        /// bitmap.
        /// </summary>
        public void Xor(BiLevelBitmap other)
        {
            VerifyNotDisposed();
            other.VerifyNotDisposed();

            uint* p0Scan0 = this.pScan0;
            int stride0 = this.stride;
            uint* p1Scan0 = other.pScan0;
            int stride1 = other.stride;
            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);

            if (stride0 == width * 4 && stride1 == stride0)
            {
                SpanChunkEnumerator<uint> enum0 = new(p0Scan0, (nuint)width * (nuint)height);
                SpanChunkEnumerator<uint> enum1 = new(p1Scan0, (nuint)width * (nuint)height);

                while (enum0.MoveNext() && enum1.MoveNext())
                {
                    BitSpan span0 = BitSpan.FromUInt32Span(enum0.Current);
                    BitSpan span1 = BitSpan.FromUInt32Span(enum1.Current);
                    span0.Xor(span1);
                }
            }
            else
            {
                uint* pRow0 = BitmapUtil.GetRowPointer(p0Scan0, stride0, 0);
                uint* pRow1 = BitmapUtil.GetRowPointer(p1Scan0, stride1, 0);

                for (int y = 0; y < height; ++y)
                {
                    BitSpan bitRowSpan0 = BitSpan.FromUInt32Span(new Span<uint>(pRow0, width));
                    BitSpan bitRowSpan1 = BitSpan.FromUInt32Span(new Span<uint>(pRow1, width));

                    bitRowSpan0.Xor(bitRowSpan1);

                    pRow0 = (uint*)((byte*)pRow0 + stride0);
                    pRow1 = (uint*)((byte*)pRow1 + stride1);
                }
            }
        }
    }
}
