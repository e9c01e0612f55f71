using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class BoxFilterEffect
    {
        /// <summary>
        /// The rectangle mapping of the box passes: box holds the sample offsets from the output
        /// pixel (left/top inclusive, right/bottom exclusive; zero on the axis a pass leaves alone).
        /// </summary>
        private sealed partial class BoxFilterTransform
        {
            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                // Each output pixel reads the input pixels at its own position plus the offsets.
                RectInt64 inputRect = RectInt64.FromEdges(
                    outputRect.Left + this.box.Left,
                    outputRect.Top + this.box.Top,
                    outputRect.Right + this.box.Right,
                    outputRect.Bottom + this.box.Bottom);
                inputRects[0] = Clamp(inputRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // An input pixel reaches the output pixels whose offsets land on it, which lie
                // the opposite way from the sample offsets.
                RectInt64 outputRect = RectInt64.FromEdges(
                    invalidInputRect.Left - this.box.Right,
                    invalidInputRect.Top - this.box.Bottom,
                    invalidInputRect.Right - this.box.Left,
                    invalidInputRect.Bottom - this.box.Top);
                invalidOutputRect = Clamp(outputRect);
            }

            private static RectInt32 Clamp(RectInt64 rect)
            {
                // The edges are 64-bit so the offsets cannot overflow; clamping to the logically
                // infinite rect keeps the cast back to 32 bits in range.
                return (RectInt32)RectInt64.Intersect(rect, RectInt32.LogicallyInfinite);
            }
        }
    }
}
