/*
 * Wraps a BiLevelBitmap reference in a readonly struct that implements IBiLevelBitmap by
 * forwarding each member to that bitmap. Copies of the struct share one underlying bitmap. Writes
 * through the indexer, Set, Fill or Invert change that shared bitmap even though the struct is
 * readonly, since only the reference field is fixed. Clone is the only member that produces
 * independent storage, by cloning the source bitmap.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    internal readonly struct BiLevelBitmapStruct
        : IBiLevelBitmap,
          ICloneable
    {
        /// <summary>
        /// May be null. The ! operators only silence the compiler, so every member that
        /// dereferences it throws NullReferenceException when it is null.
        /// </summary>
        private readonly BiLevelBitmap? source;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BiLevelBitmapStruct(BiLevelBitmap? source)
        {
            this.source = source;
        }

        /// <summary>
        /// Makes a deep copy: the new struct wraps a fresh BiLevelBitmap with copied pixels, not
        /// the same reference.
        /// </summary>
        public BiLevelBitmapStruct Clone()
        {
            return new BiLevelBitmapStruct(source!.Clone());
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public BiLevelBitmap? Source => source;

        public SizeInt32 Size => new(Width, Height);

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => source!.Width;
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => source!.Height;
        }

        public bool this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => source![x, y];

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => source![x, y] = value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(bool newValue)
        {
            this.source!.Fill(newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(RectInt32 rect, bool newValue)
        {
            this.source!.Fill(rect, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Get(int x, int y)
        {
            return this.source!.Get(x, y);
        }

        /// <summary>
        /// Forwards without bounds checks, so the preconditions of BiLevelBitmap.GetUnchecked
        /// apply.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetUnchecked(int x, int y)
        {
            return this.source!.GetUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpan(int y)
        {
            return this.source!.GetRowSpan(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpanUnchecked(int y)
        {
            return this.source!.GetRowSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpan(int y)
        {
            return this.source!.GetRowSegmentsSpan(y);
        }

        /// <summary>
        /// The returned span points into the source's unmanaged buffer and is valid only while that
        /// bitmap is not disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpanUnchecked(int y)
        {
            return this.source!.GetRowSegmentsSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(int x, int y, bool newValue)
        {
            this.source!.Set(x, y, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUnchecked(int x, int y, bool newValue)
        {
            this.source!.SetUnchecked(x, y, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invert()
        {
            this.source!.Invert();
        }
    }
}
