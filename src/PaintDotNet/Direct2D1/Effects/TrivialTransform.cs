/*
 * Implements Transform's three rectangle mappings for effects whose output pixels depend only on
 * same-position input pixels, and records a fixed input count. The mapping methods are sealed, so
 * subclasses supply only drawing.
 */
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    // This type of transform automatically maps everything as one-to-one.
    internal abstract class TrivialTransform
        : Transform
    {
        private readonly int inputCount;

        public override int InputCount => this.inputCount;

        protected TrivialTransform(IEffectContext effectContext, int inputCount)
            :base(effectContext)
        {
            // Zero or negative input counts throw, since every transform here needs at least one
            // input.
            Validate.Begin().IsPositive(inputCount, nameof(inputCount)).Check();

            this.inputCount = inputCount;
        }

        public sealed override void MapInputRectsToOutputRect(
            IReadOnlyList<RectInt32> inputRects,
            IReadOnlyList<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Reads inputRects[0] without a check, so the list must not be empty; a 10x10 rect at
            // the origin and a 10x10 rect at (5,5) union to a 15x15 rect at the origin.
            outputRect = inputRects[0];
            for (int i = 1, n = inputRects.Count; i < n; ++i)
            {
                outputRect = RectInt32.Union(outputRect, inputRects[i]);
            }

            // Reports no area as known opaque, even when the inputs are opaque.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public sealed override void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            // The input index is ignored: a change in any input invalidates the same rectangle in
            // the output.
            invalidOutputRect = invalidInputRect;
        }

        public sealed override void MapOutputRectToInputRects(
            RectInt32 outputRect,
            IList<RectInt32> inputRects)
        {
            // Each input must supply exactly the requested output area; the caller decides the
            // list's length.
            for (int i = 0, n = inputRects.Count; i < n; ++i)
            {
                inputRects[i] = outputRect;
            }
        }
    }
}
