/*
 * Base class for transform nodes that describe how rectangles move between an effect's inputs and
 * its output. Each public Map method passes its arguments unchanged to a matching protected
 * abstract hook, so subclasses implement only the hooks.
 */
using PaintDotNet.Rendering;
using System;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal abstract class Transform
        : TransformNode,
          ITransform
    {
        protected Transform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        /// <summary>
        /// Given each input's bounds and the opaque part of each, the subclass must set the output
        /// bounds and the output's opaque sub-rectangle.
        /// </summary>
        protected abstract void OnMapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect);

        /// <summary>
        /// Maps a changed area of the input named by inputIndex to the area of the output that it
        /// affects.
        /// </summary>
        protected abstract void OnMapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect);

        /// <summary>
        /// Works backwards from an output area: the subclass writes the input areas it needs into
        /// the caller's span.
        /// </summary>
        protected abstract void OnMapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects);

        public void MapInputRectsToOutputRect(
           ReadOnlySpan<RectInt32> inputRects,
           ReadOnlySpan<RectInt32> inputOpaqueSubRects,
           out RectInt32 outputRect,
           out RectInt32 outputOpaqueSubRect)
        {
            OnMapInputRectsToOutputRect(
                inputRects,
                inputOpaqueSubRects,
                out outputRect,
                out outputOpaqueSubRect);
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            OnMapInvalidRect(
                inputIndex,
                invalidInputRect,
                out invalidOutputRect);
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            OnMapOutputRectToInputRects(
                outputRect,
                inputRects);
        }
    }
}
