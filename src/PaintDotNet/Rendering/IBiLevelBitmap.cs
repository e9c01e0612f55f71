/*
 * Contract for a two-valued bitmap that can be cloned. It offers per-pixel and per-row access,
 * area fills and inversion. Most access methods come in pairs, a plain one and an Unchecked one
 * that take the same arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Provides a random-accessible bilevel image.
    /// </summary>
    internal interface IBiLevelBitmap
        : ICloneable
    {
        SizeInt32 Size { get; }

        bool this[int x, int y]
        {
            get;
            set;
        }

        void Fill(bool newValue);
        void Fill(RectInt32 rect, bool newValue);
        bool Get(int x, int y);
        bool GetUnchecked(int x, int y);
        BitSpan GetRowSpan(int y);
        BitSpan GetRowSpanUnchecked(int y);
        /// <summary>
        /// Returns a row as a span of 32-bit storage words rather than as individual bits.
        /// </summary>
        Span<uint> GetRowSegmentsSpan(int y);
        Span<uint> GetRowSegmentsSpanUnchecked(int y);
        void Set(int x, int y, bool newValue);
        void SetUnchecked(int x, int y, bool newValue);
        void Invert();
    }
}
