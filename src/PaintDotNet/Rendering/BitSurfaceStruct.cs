/*
 * Wraps a BitSurface reference in a readonly struct that exposes the IBitSurface members, each
 * forwarding unchanged to the wrapped surface. Bounds checks, exceptions and unchecked behaviour
 * are therefore exactly those of BitSurface. Copies of the struct share one surface, and only
 * Clone produces an independent one.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Rendering;

namespace PaintDotNet.Rendering
{
    internal readonly struct BitSurfaceStruct
        : IBitSurface,
        ICloneable
    {
        /// <summary>
        /// This reference is the only state, so a default instance holds null and every member
        /// except Source throws NullReferenceException.
        /// </summary>
        private readonly BitSurface source;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSurfaceStruct(BitSurface source)
        {
            this.source = source;
        }

        /// <summary>
        /// Deep copy: clones the wrapped surface, unlike copying the struct, which keeps pointing
        /// at the same bits.
        /// </summary>
        public BitSurfaceStruct Clone()
        {
            return new BitSurfaceStruct(this.source.Clone());
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Gives callers the wrapped surface for operations the wrapper does not forward, such as
        /// And, Or, Xor and serialization.
        /// </summary>
        public BitSurface Source => this.source;

        public int Width
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.source.Width;
            }
        }

        public int Height
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.source.Height;
            }
        }

        public bool this[int x, int y]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.source[x, y];
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Setting through the indexer works on this readonly struct because it writes to
                // the referenced surface and not to the struct's own field.
                this.source[x, y] = value;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(bool newValue)
        {
            this.source.Fill(newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Fill(RectInt32 rect, bool newValue)
        {
            this.source.Fill(rect, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Get(int x, int y)
        {
            return this.source.Get(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetUnchecked(int x, int y)
        {
            return this.source.GetUnchecked(x, y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpan(int y)
        {
            return this.source.GetRowSpan(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public BitSpan GetRowSpanUnchecked(int y)
        {
            return this.source.GetRowSpanUnchecked(y);
        }

        /// <summary>
        /// The returned span refers to the surface's memory and is usable only while that surface
        /// is not disposed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpan(int y)
        {
            return this.source.GetRowSegmentsSpan(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Span<uint> GetRowSegmentsSpanUnchecked(int y)
        {
            return this.source.GetRowSegmentsSpanUnchecked(y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(int x, int y, bool newValue)
        {
            this.source.Set(x, y, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUnchecked(int x, int y, bool newValue)
        {
            this.source.SetUnchecked(x, y, newValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Invert()
        {
            // Inverts the shared surface, so every copy of this struct sees the change.
            this.source.Invert();
        }
    }
}
