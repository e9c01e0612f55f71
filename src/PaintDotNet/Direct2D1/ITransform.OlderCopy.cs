/*
 * Declares the rectangle mapping of a transform. It lets the renderer work out which input areas a
 * requested output needs, how large the output is for given inputs, and which output area changes
 * when one input changes.
 */
using PaintDotNet.Interop;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1
{
    [NativeInterfaceID("ef1a287d-342a-4f76-8fdb-da0d6ea9f92b")]
    [CustomImplementationAllowed]
    public interface ITransform
        : ITransformNode
    {
        /// <summary>
        /// inputRects receives the input area each input needs, in input order.
        /// </summary>
        void MapOutputRectToInputRects(
            RectInt32 outputRect,
            IList<RectInt32> inputRects);

        void MapInputRectsToOutputRect(
            IReadOnlyList<RectInt32> inputRects,
            IReadOnlyList<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect);

        /// <summary>
        /// inputIndex names the input that changed, and invalidOutputRect receives the output area
        /// that must be redrawn because of it.
        /// </summary>
        void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect);
    }
}
