/*
 * Splits a rectangle given by x, y, width and height into full-width horizontal strips of
 * stripHeight rows, from top to bottom, for use with foreach. The struct only stores the bounds.
 * Each GetEnumerator call creates a new Enumerator with its own row offset, so enumerating again
 * starts over from the top.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Rendering;

internal readonly struct HorizontalStripEnumerator : IEnumerable<RectInt32>
{
    private readonly int x;
    private readonly int y;
    private readonly int width;
    private readonly int height;
    private readonly int stripHeight;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public HorizontalStripEnumerator(int x, int y, int width, int height, int stripHeight)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
        this.stripHeight = stripHeight;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Enumerator GetEnumerator()
    {
        return new(x, y, width, height, stripHeight);
    }

    IEnumerator<RectInt32> IEnumerable<RectInt32>.GetEnumerator() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public struct Enumerator : IEnumerator<RectInt32>
    {
        private readonly int x;
        private readonly int y;
        private readonly int width;
        private readonly int height;
        private readonly int stripHeight;

        private int stripDY;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Enumerator(int x, int y, int width, int height, int stripHeight)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.stripHeight = stripHeight;
            // Starts one strip above the top so that the first MoveNext lands on offset 0; Current
            // has no meaningful value before that call.
            this.stripDY = -this.stripHeight;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public readonly void Dispose()
        {
        }

        readonly object IEnumerator.Current => Current;

        public readonly int StripHeight
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => stripHeight;
        }

        public readonly RectInt32 Current
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // The bottom edge is clamped to height, so the last strip may be shorter: with
                // height 10 and stripHeight 4, the strips cover rows 0–4, 4–8 and 8–10.
                return RectInt32.FromEdges(x, y + stripDY, x + width, y + int.Min(stripDY + stripHeight, height));
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            int newStripDY = stripDY + stripHeight;
            // Enumeration stops once the next offset reaches height. With height 10 and
            // stripHeight 4, the call after offset 8 computes 12 and returns false. A height of
            // zero or less yields no strips.
            if (newStripDY >= height)
            {
                return false;
            }

            this.stripDY = newStripDY;
            return true;
        }

        readonly void IEnumerator.Reset() => throw new NotSupportedException();
    }
}
