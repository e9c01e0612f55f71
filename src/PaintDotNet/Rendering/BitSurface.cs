/*
 * Stores a two-dimensional grid of on/off bits packed 32 to a uint, using a ColorBgra32 bitmap
 * whose pixels serve as the uint segments of each row. The constructors size that bitmap and cache
 * its buffer pointer and stride, and every accessor and the Fill, Invert and And/Or/Xor operations
 * use these directly. Checked accessors validate coordinates and then delegate to their Unchecked
 * twins, which do the shift-and-mask work. Serialization either writes the rows inline as uint
 * arrays or, under a DeferredFormatter, records only the size and later streams raw row bytes
 * through FinishSerialization and FinishDeserialization, which use the same row order.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Data;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using PaintDotNet.Memory;
using PaintDotNet.Serialization;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Represents an area of bits that are each on or off.
    /// </summary>
    [Serializable]
    internal sealed class BitSurface
        : RefTrackedObject,
        System.Runtime.Serialization.ISerializable,
        IBitSurface,
        ICloneable,
        IDeferredSerializable
    {
        /// <summary>
        /// Logical width in bits; the packed rows can carry padding bits past it.
        /// </summary>
        [NonSerialized]
        private readonly int bitWidth;
        [NonSerialized]
        private readonly int ui32Width; // number of 32-bit segments per row
        /// <summary>
        /// Number of rows, which is also the row count of the backing bitmap.
        /// </summary>
        private readonly int height;

        /// <summary>
        /// Backing storage in which each ColorBgra32 pixel is read as one 32-bit segment of bits,
        /// so a row has ui32Width pixels.
        /// </summary>
        private ILockedBitmap<ColorBgra32> bitmap;
        /// <summary>
        /// Cached start of the bitmap buffer; it refers to bitmap's memory, so it must not be
        /// dereferenced after Dispose.
        /// </summary>
        [NonSerialized]
        private readonly unsafe uint* pScan0;
        /// <summary>
        /// Bytes between the starts of consecutive rows. The bulk operations compare it with
        /// ui32Width * 4 to find out whether the rows are packed back to back.
        /// </summary>
        [NonSerialized]
        private readonly int stride;

        public unsafe BitSurface(int width, int height)
        {
            // Rounds up to whole segments: a width of 70 gives (70 + 31) >> 5 = 3 segments, which
            // leaves the last 26 bits of each row as padding.
            this.ui32Width = (width + 31) >> 5;
            this.bitWidth = width;
            this.height = height;
            // height must already be assigned at this point, because the Height property reads
            // that field.
            this.bitmap = BitmapAllocator.Allocate<ColorBgra32>(this.ui32Width, this.Height);
            this.pScan0 = (uint*)this.bitmap.Buffer;
            this.stride = this.bitmap.BufferStride;
        }

        public BitSurface(SizeInt32 size)
            : this(size.Width, size.Height)
        {
        }

        /// <summary>
        /// Deep copy: the bitmap contents are duplicated, and the pointer and stride are read again
        /// from the new bitmap, because the source's values address the other instance's memory.
        /// </summary>
        private unsafe BitSurface(BitSurface cloneFrom)
        {
            this.ui32Width = cloneFrom.ui32Width;
            this.bitWidth = cloneFrom.bitWidth;
            this.height = cloneFrom.height;
            this.bitmap = BitmapAllocator.Copy(cloneFrom.bitmap);
            this.pScan0 = (uint*)bitmap.Buffer;
            this.stride = bitmap.BufferStride;
        }

#pragma warning disable CS8618
        /// <summary>
        /// Rebuilds the geometry from the stored width, so ui32Width is always derived and never
        /// read from the stream.
        /// </summary>
        private unsafe BitSurface(SerializationInfo info, StreamingContext context)
        {
            this.bitWidth = info.GetValue<int>("width");
            this.ui32Width = (this.bitWidth + 31) >> 5;
            this.height = info.GetValue<int>("height");
            this.bitmap = BitmapAllocator.Allocate<ColorBgra32>(this.ui32Width, this.Height);
            this.pScan0 = (uint*)this.bitmap.Buffer;
            this.stride = this.bitmap.BufferStride;

            // When the deferred flag is set and the context carries a DeferredFormatter, the
            // bitmap is left unfilled here and its row data arrives later in
            // FinishDeserialization; otherwise the inline rows are read.
            SerializationEntry? maybeDeferredEntry = info.TryGetEntry("deferred");
            if (maybeDeferredEntry.HasValue && Convert.ToBoolean(maybeDeferredEntry.Value.Value, CultureInfo.InvariantCulture))
            {
                DeferredFormatter? deferredFormatter = context.Context as DeferredFormatter;

                if (deferredFormatter is not null)
                {
                    deferredFormatter.AddDeferredObject(this);
                    return;
                }
            }

            uint[][] rows = info.GetValue<uint[][]>("rows");

            for (int y = 0; y < this.height; ++y)
            {
                // Each stored row must hold exactly ui32Width segments; any other length raises
                // FormatException before anything is copied for that row.
                if (rows[y].Length != this.ui32Width)
                {
                    throw new FormatException();
                }

                RegionPtr<ColorBgra32> region = this.bitmap.AsRegionPtr();
                ColorBgra32* dstPtr = region.GetAddressOfRow(y);
                fixed (uint* srcPtr = rows[y])
                {
                    // Copies ui32Width * 4 bytes, one row of segments, into the start of the
                    // bitmap row and leaves any bytes beyond it untouched.
                    Buffer.MemoryCopy(srcPtr, dstPtr, this.ui32Width * 4L, this.ui32Width * 4L);
                    rows[y] = null!; // allow it to be garbage collected
                }
            }
        }
#pragma warning restore CS8618

        /// <summary>
        /// Reads height rows of ui32Width * 4 raw bytes each, from top to bottom, which matches the
        /// layout that FinishSerialization writes.
        /// </summary>
        unsafe void IDeferredSerializable.FinishDeserialization(Stream input, DeferredFormatter formatter)
        {
            for (int y = 0; y < this.height; ++y)
            {
                Span<uint> rowRawSegments = this.GetRowSegmentsSpan(y);
                fixed (uint* rowRawPtr = rowRawSegments)
                {
                    input.ReadExactly(new ExtentPtr<byte>((byte*)rowRawPtr, this.ui32Width * 4));
                }
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Under a DeferredFormatter, only the size and a deferred flag go into the
            // SerializationInfo, and the instance is registered so that its rows are written later
            // by FinishSerialization.
            if (context.Context is DeferredFormatter deferredFormatter)
            {
                info.AddValue("width", this.bitWidth);
                info.AddValue("height", this.height);
                info.AddValue("deferred", true);
                deferredFormatter.AddDeferredObject(this);
            }
            else
            {
                info.AddValue("width", this.bitWidth);
                info.AddValue("height", this.height);

                // Otherwise each row is copied into its own uint array of ui32Width segments,
                // padding bits included, and the deserialization constructor checks these lengths.
                uint[][] rows = new uint[this.height][];
                for (int y = 0; y < this.height; ++y)
                {
                    ReadOnlySpan<uint> rowRawSegments = this.GetRowSegmentsSpan(y);
                    rows[y] = rowRawSegments.ToArray();
                }

                info.AddValue("rows", rows);
            }
        }

        /// <summary>
        /// Writes every row's segments as raw bytes, in row order and with no header, so the reader
        /// must already know width and height from the SerializationInfo.
        /// </summary>
        unsafe void IDeferredSerializable.FinishSerialization(Stream output, DeferredFormatter formatter)
        {
            for (int y = 0; y < this.height; ++y)
            {
                ReadOnlySpan<uint> rowRawSegments = this.GetRowSegmentsSpan(y);
                fixed (uint* rowValuesPtr = rowRawSegments)
                {
                    output.Write((byte*)rowValuesPtr, rowRawSegments.Length * 4);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // After the bitmap is released, pScan0 and every span obtained from this surface no
            // longer refer to memory it owns.
            DisposableUtil.Free(ref this.bitmap, disposing);

            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Determines if the this instance and <paramref name="other"/> are exactly the same in structure and value
        /// </summary>
        /// <param name="other">The surface to compare to.</param>
        /// <returns>True if the surfaces are structurally equal.</returns>
        public bool SequenceEqual(BitSurface? other)
        {
            this.VerifyNotDisposed();

            if (other is null)
            {
                return false;
            }

            // both references are to the same instance
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            other.VerifyNotDisposed();

            if (this.Width != other.Width || this.Height != other.Height)
            {
                return false;
            }

            // Compares the whole backing bitmaps, so the padding bits past Width in each row's
            // last segment also affect equality.
            return PixelKernels.ArePixelsEqual(this.bitmap.AsRegionPtr(), other.bitmap.AsRegionPtr());
        }

        public BitSurface Clone()
        {
            this.VerifyNotDisposed();

            return new BitSurface(this);
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Gets or sets an individual value at a specified location
        /// </summary>
        public bool this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.Get(x, y);
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.Set(x, y, value);
            }
        }

        /// <summary>
        /// Gets the width of the surface.
        /// </summary>
        /// <value>The width.</value>
        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.bitWidth;
        }

        /// <summary>
        /// Gets the height of the surface.
        /// </summary>
        /// <value>The height.</value>
        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => this.height;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private bool CheckOffset(int x, int y)
        {
            // Casting to uint turns a negative value into a large one, so one compare rejects both
            // below zero and past the end: x = -1 becomes 0xFFFFFFFF, which is never below
            // bitWidth.
            return unchecked((uint)x < this.bitWidth) &&
                   unchecked((uint)y < this.height);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void VerifyOffset(int x, int y)
        {
            if (!this.CheckOffset(x, y))
            {
                throw new ArgumentOutOfRangeException("x,y");
            }
        }

        [Conditional("DEBUG")]
        private void AssertOffset(int x, int y)
        {
        }

        /// <summary>
        /// Sets all values in the surface to <paramref name="newValue"/>
        /// </summary>
        /// <param name="newValue"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(bool newValue)
        {
            // Writes one 32-bit mask derived from newValue into every segment of every row,
            // padding bits past Width included.
            this.bitmap.AsRegionPtr().Fill(ColorBgra32.FromUInt32((uint)newValue.ToBitwiseMask32()));
        }

        /// <summary>
        /// Sets all values in a rectangular region of the surface to <paramref name="newValue"/>
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="newValue"></param>
        public unsafe void Fill(RectInt32 rect, bool newValue)
        {
            // Checking the top-left corner and the inclusive bottom-right corner requires the
            // rectangle to lie wholly inside the surface. A rectangle at x = 0 or y = 0 with zero
            // width or height fails the second check because Right - 1 or Bottom - 1 becomes -1.
            this.VerifyOffset(rect.Left, rect.Top);
            int bottom = rect.Bottom;
            this.VerifyOffset(rect.Right - 1, bottom - 1);

            int superWidth = this.ui32Width;

            int thisStride = this.stride;
            // Packed rows plus a full-width rectangle, which after the checks above forces
            // rect.Left to be 0, make rows Top to Bottom - 1 one contiguous run of superWidth *
            // Height segments. That run is filled as whole words, padding bits included.
            if (thisStride == superWidth * 4 && rect.Width == this.bitWidth)
            {
                // Try to do this as a single span fill
                uint* pRow = BitmapUtil.GetRowPointer<uint>(this.pScan0, this.stride, rect.Top);

                // Splits the run, whose length is an nuint, into spans of at most 1 << 30
                // segments, because a Span length is an int.
                var spans = new SpanChunkEnumerator<uint>(pRow, (nuint)superWidth * (nuint)rect.Height, 1 << 30);
                while (spans.MoveNext())
                {
                    BitSpan span = BitSpan.FromUInt32Span(spans.Current);
                    span.Fill(newValue);
                }
            }
            else
            {
                // Process each row one at a time
                uint* pRow = BitmapUtil.GetRowPointer<uint>(this.pScan0, this.stride, rect.y);
                for (int y = rect.y; y < bottom; ++y)
                {
                    // Sets only bits rect.x through rect.x + rect.Width - 1 of each row; for
                    // example, x = 40 with width 10 touches bits 8 to 17 of segment 1.
                    BitSpan.FromUInt32Span(new Span<uint>(pRow, superWidth)).FillUnchecked(rect.x, rect.Width, newValue);
                    pRow = (uint*)(((byte*)pRow) + thisStride); // pRow += stride;
                }
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe uint* GetSegmentPointerUnchecked(int x, int y)
        {
            this.AssertOffset(x, y);
            // x >> 5 picks the segment column within row y, so x = 40 lands in segment 1.
            return BitmapUtil.GetPointPointer<uint>(this.pScan0, this.stride, x >> 5, y);
        }

        /// <summary>
        /// Returns the single bit value at <paramref name="(x,y)"/>
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>The value at <paramref name="(x,y)"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Get(int x, int y)
        {
            this.VerifyOffset(x, y);
            return this.GetUnchecked(x, y);
        }

        /// <summary>
        /// Returns the single bit value at <paramref name="(x,y)"/>
        /// 
        /// The values of x and y are not checked
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>The value at <paramref name="(x,y)"/></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe bool GetUnchecked(int x, int y)
        {
            uint* segmentAddress = this.GetSegmentPointerUnchecked(x, y);
            uint segment = *segmentAddress;

            // x & 31 selects the bit inside that segment, which is bit 8 for x = 40.
            return BitHelper.HasFlag(segment, x & 31);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpan(int y)
        {
            // Only y really needs checking here, but passing x = 0 also means that a surface of
            // zero width always throws.
            this.VerifyOffset(0, y);
            return this.GetRowSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpanUnchecked(int y)
        {
            Span<uint> segments = this.GetRowSegmentsSpanUnchecked(y);
            return BitSpan.FromUInt32Span(segments);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpan(int y)
        {
            this.VerifyOffset(0, y);
            return this.GetRowSegmentsSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe Span<uint> GetRowSegmentsSpanUnchecked(int y)
        {
            // The span covers ui32Width segments, so its last segment can include bits beyond
            // Width. Writes through it can change padding that SequenceEqual and serialization
            // still see.
            return new Span<uint>(BitmapUtil.GetRowPointer<uint>(this.pScan0, this.stride, y), this.ui32Width);
        }

        /// <summary>
        /// Sets the single bit value at <paramref name="(x,y)"/> to <paramref name="newValue"/>
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="newValue"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(int x, int y, bool newValue)
        {
            this.VerifyOffset(x, y);
            this.SetUnchecked(x, y, newValue);
        }

        /// <summary>
        /// Sets the single bit value at <paramref name="(x,y)"/> to <paramref name="newValue"/>
        /// 
        /// The values of x and y are not checked.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="newValue"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void SetUnchecked(int x, int y, bool newValue)
        {
            uint* segmentAddress = this.GetSegmentPointerUnchecked(x, y);
            uint segment = *segmentAddress;

            // Reads, modifies and writes the whole segment, so two threads setting different bits
            // of the same segment at once can lose one of the updates.
            uint newSegment = BitHelper.SetFlag(segment, x & 31, newValue);
            *segmentAddress = newSegment;
        }

        public unsafe void Invert()
        {
            int superWidth = this.ui32Width;
            int thisStride = this.stride;
            int height = this.height;

            // With packed rows, the whole surface is inverted as one run, chunked because Span
            // lengths are ints; padding bits are flipped too.
            if (thisStride == superWidth * 4)
            {
                // Simple case, treat the array as 1 contiguous block
                // we can just XOR everything with 1 (XOR of 1 will invert all bits)
                var spans = new SpanChunkEnumerator<uint>(this.pScan0, (nuint)superWidth * (nuint)height, 1 << 30);
                while (spans.MoveNext())
                {
                    BitSpan span = BitSpan.FromUInt32Span(spans.Current);
                    span.Invert();
                }
            }
            else
            {
                // Must process 1 row at a time.
                uint* pRow = BitmapUtil.GetRowPointer<uint>(this.pScan0, this.stride, 0);
                // Otherwise each row's ui32Width segments are inverted, and the pointer then
                // advances by stride bytes, which skips any bytes between rows.
                for (int y = 0; y < height; ++y)
                {
                    BitSpan.FromUInt32Span(new Span<uint>(pRow, superWidth)).Invert();
                    pRow = (uint*)((byte*)pRow + thisStride); // pRow += stride;
                }
            }
        }

        /// <summary>
        /// Combines only the overlapping top-left area, in whole segments. With this surface 70
        /// bits wide (3 segments) and other 40 wide (2 segments), width is 2, so bits 0 to 63 of
        /// each row are ANDed, including other's padding bits 40 to 63, and bits 64 to 69 of this
        /// surface stay unchanged.
        /// </summary>
        public unsafe void And(BitSurface other)
        {
            uint* pRowThis = this.pScan0;
            int thisStride = this.stride;

            uint* pRowOther = other.pScan0;
            int otherStride = other.stride;

            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);

            // The single-run path needs both surfaces packed with rows of exactly width segments;
            // both runs then have the same length, so the two enumerators finish together.
            if (thisStride == width * 4 && otherStride == thisStride)
            {
                var thisSpans = new SpanChunkEnumerator<uint>(pRowThis, (nuint)width * (nuint)height, 1 << 30);
                var thatSpans = new SpanChunkEnumerator<uint>(pRowOther, (nuint)width * (nuint)height, 1 << 30);

                while (thisSpans.MoveNext())
                {
                    if (!thatSpans.MoveNext())
                    {
                        break;
                    }

                    BitSpan thisBits = BitSpan.FromUInt32Span(thisSpans.Current);
                    BitSpan otherBits = BitSpan.FromUInt32Span(thatSpans.Current);
                    thisBits.And(otherBits);
                }
            }
            else
            {
                pRowThis = BitmapUtil.GetRowPointer<uint>(pRowThis, thisStride, 0);
                pRowOther = BitmapUtil.GetRowPointer<uint>(pRowOther, otherStride, 0);

                // Each row combines width segments and then steps each pointer by its own
                // surface's stride, since the two strides can differ.
                for (int y = 0; y < height; ++y)
                {
                    BitSpan thisBits = BitSpan.FromUInt32Span(new Span<uint>(pRowThis, width));
                    BitSpan otherBits = BitSpan.FromUInt32Span(new Span<uint>(pRowOther, width));
                    thisBits.And(otherBits);

                    pRowThis = (uint*)((byte*)pRowThis + thisStride); // pRowThis += stride;
                    pRowOther = (uint*)((byte*)pRowOther + otherStride); // pRowOther += stride;
                }
            }
        }

        /// <summary>
        /// Uses the same minimum-size overlap and whole-segment scheme as And, with OR instead of
        /// AND.
        /// </summary>
        public unsafe void Or(BitSurface other)
        {
            uint* pRowThis = this.pScan0;
            int thisStride = this.stride;

            uint* pRowOther = other.pScan0;
            int otherStride = other.stride;

            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);
            if (thisStride == width * 4 && otherStride == thisStride)
            {
                var thisSpans = new SpanChunkEnumerator<uint>(pRowThis, (nuint)width * (nuint)height, 1 << 30);
                var thatSpans = new SpanChunkEnumerator<uint>(pRowOther, (nuint)width * (nuint)height, 1 << 30);

                while (thisSpans.MoveNext())
                {
                    if (!thatSpans.MoveNext())
                    {
                        break;
                    }

                    BitSpan thisBits = BitSpan.FromUInt32Span(thisSpans.Current);
                    BitSpan otherBits = BitSpan.FromUInt32Span(thatSpans.Current);
                    thisBits.Or(otherBits);
                }
            }
            else
            {
                pRowThis = BitmapUtil.GetRowPointer<uint>(pRowThis, thisStride, 0);
                pRowOther = BitmapUtil.GetRowPointer<uint>(pRowOther, otherStride, 0);
                for (int y = 0; y < height; ++y)
                {
                    BitSpan thisBits = BitSpan.FromUInt32Span(new Span<uint>(pRowThis, width));
                    BitSpan otherBits = BitSpan.FromUInt32Span(new Span<uint>(pRowOther, width));
                    thisBits.Or(otherBits);

                    pRowThis = (uint*)((byte*)pRowThis + thisStride); // pRowThis += stride;
                    pRowOther = (uint*)((byte*)pRowOther + otherStride); // pRowOther += stride;
                }
            }
        }

        /// <summary>
        /// Uses the same overlap and segment scheme as And and Or, with XOR: every bit set in other
        /// flips the matching bit of this surface within the overlap.
        /// </summary>
        public unsafe void Xor(BitSurface other)
        {
            uint* pRowThis = this.pScan0;
            int thisStride = this.stride;

            uint* pRowOther = other.pScan0;
            int otherStride = other.stride;

            int width = Math.Min(this.ui32Width, other.ui32Width);
            int height = Math.Min(this.height, other.height);
            if (thisStride == width * 4 && otherStride == thisStride)
            {
                var thisSpans = new SpanChunkEnumerator<uint>(pRowThis, (nuint)width * (nuint)height, 1 << 30);
                var thatSpans = new SpanChunkEnumerator<uint>(pRowOther, (nuint)width * (nuint)height, 1 << 30);

                while (thisSpans.MoveNext())
                {
                    if (!thatSpans.MoveNext())
                    {
                        break;
                    }

                    BitSpan thisBits = BitSpan.FromUInt32Span(thisSpans.Current);
                    BitSpan otherBits = BitSpan.FromUInt32Span(thatSpans.Current);
                    thisBits.Xor(otherBits);
                }
            }
            else
            {
                pRowThis = BitmapUtil.GetRowPointer<uint>(pRowThis, thisStride, 0);
                pRowOther = BitmapUtil.GetRowPointer<uint>(pRowOther, otherStride, 0);
                for (int y = 0; y < height; ++y)
                {
                    BitSpan thisBits = BitSpan.FromUInt32Span(new Span<uint>(pRowThis, width));
                    BitSpan otherBits = BitSpan.FromUInt32Span(new Span<uint>(pRowOther, width));
                    thisBits.Xor(otherBits);

                    pRowThis = (uint*)((byte*)pRowThis + thisStride); // pRowThis += stride;
                    pRowOther = (uint*)((byte*)pRowOther + otherStride); // pRowOther += stride;
                }
            }
        }

        #endregion Methods
    }
}
