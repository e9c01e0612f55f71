/*
 * Abstract transform node that declares the three rectangle mappings a rendering graph needs:
 * output to inputs, inputs to output, and invalid input to invalid output. It adds no state beyond
 * the effect context its base keeps.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class Transform
        : TransformNode
        , ITransform
    {
        /// <summary>
        /// Fills inputRects with the area each input must supply to produce outputRect.
        /// </summary>
        public abstract void MapOutputRectToInputRects(
            RectInt32 outputRect,
            IList<RectInt32> inputRects);

        /// <summary>
        /// Computes the output bounds, and the part of it known to be opaque, from the input
        /// bounds.
        /// </summary>
        public abstract void MapInputRectsToOutputRect(
            IReadOnlyList<RectInt32> inputRects,
            IReadOnlyList<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect);

        /// <summary>
        /// Maps a changed area of one input to the output area that must be redrawn.
        /// </summary>
        public abstract void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect);

        protected Transform(IEffectContext effectContext)
            : base(effectContext)
        {
        }
    }
}
