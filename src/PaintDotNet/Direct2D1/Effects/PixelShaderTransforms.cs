/*
 * Builds rectangle-mapping objects for pixel shader effects through static factories. The
 * output-only form serves shaders with no inputs: it reports an output rect and opaque sub-rect
 * fixed at construction, rejects any input rects, and does not support the reverse or invalidation
 * mappings. The default form looks up each shader input's kind through ComputeSharp. Simple inputs
 * map one to one between input and output regions, while complex inputs make the affected region
 * unbounded. The default form also holds a pooled list that it releases on dispose.
 */
using System;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal static class PixelShaderTransforms
{
    /// <summary>
    /// Shorthand with no size limit: passes the logically infinite rect as the output, and the next
    /// overload then adds a zero opaque sub-rect.
    /// </summary>
    public static IPixelShaderTransformImpl CreateOutputOnly<TPixelShader>(in TPixelShader shader)
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        return CreateOutputOnly(in shader, RectInt32.LogicallyInfinite);
    }

    public static IPixelShaderTransformImpl CreateOutputOnly<TPixelShader>(
        in TPixelShader shader,
        RectInt32 outputRect)
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        // Defaulting the opaque sub-rect to zero means the output claims no opaque area unless a
        // caller supplies one.
        return CreateOutputOnly(in shader, outputRect, RectInt32.Zero);
    }

    public static IPixelShaderTransformImpl CreateOutputOnly<TPixelShader>(
        in TPixelShader shader,
        RectInt32 outputRect,
        RectInt32 outputOpaqueSubRect)
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        return new OutputOnlyTransform<TPixelShader>(
            in shader,
            outputRect,
            outputOpaqueSubRect);
    }

    public static IPixelShaderTransformImpl CreateDefault<TPixelShader>(in TPixelShader shader)
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        return new DefaultTransform<TPixelShader>(in shader);
    }

    /// <summary>
    /// Transform for a shader with no inputs, so only the forward mapping has an answer: the output
    /// extent fixed at construction.
    /// </summary>
    private sealed class OutputOnlyTransform<TPixelShader>
        : RefTrackedObject
        , IPixelShaderTransformImpl
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        private readonly TPixelShader shader;
        private readonly RectInt32 outputRect;
        private readonly RectInt32 outputOpaqueSubRect;

        public OutputOnlyTransform(
            in TPixelShader shader,
            RectInt32 outputRect,
            RectInt32 outputOpaqueSubRect)
        {
            this.shader = shader;
            this.outputRect = outputRect;
            this.outputOpaqueSubRect = outputOpaqueSubRect;
        }

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // An empty span is the only accepted input here, because the transform has no inputs;
            // the stored rects are then returned as they are, whatever the inputs would have been.
            if (inputRects.Length != 0)
            {
                throw new ArgumentException("must be empty", nameof(inputRects));
            }

            outputRect = this.outputRect;
            outputOpaqueSubRect = this.outputOpaqueSubRect;
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            // There is no valid input index for a transform without inputs, so invalidation has
            // nothing to map.
            throw new NotSupportedException();
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            // Likewise there are no input rects to fill for a requested output region.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// General transform whose three mappings all follow the shader's declared input kinds, looked
    /// up per index.
    /// </summary>
    private sealed class DefaultTransform<TPixelShader>
        : RefTrackedObject
        , IPixelShaderTransformImpl
        where TPixelShader : unmanaged, IPixelShader<TPixelShader>
    {
        private readonly TPixelShader shader;
        /// <summary>
        /// Pooled list that is resized and filled on each forward mapping and returned to the pool
        /// in Dispose.
        /// </summary>
        private PooledNativeList<RectInt32> inputRects = PooledNativeList<RectInt32>.Get();

        public DefaultTransform(in TPixelShader shader)
        {
            this.shader = shader;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref inputRects, disposing);
            base.Dispose(disposing);
        }

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            int shaderInputCount = ComputeSharp.D2D1.Interop.D2D1PixelShader.GetInputCount<TPixelShader>();
            // One rect per shader input is required; the per-index lookup of input types below
            // depends on the two counts matching.
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, shaderInputCount, "inputRects.Length");

            // Sizing the pooled list first lets the loop write to it by index.
            this.inputRects.Count = inputRects.Length;

            // Stays null until a simple input is seen, so "no simple inputs" can be told apart
            // from a union that came out empty.
            RectInt32? union = null;

            for (int i = 0; i < inputRects.Length; ++i)
            {
                this.inputRects[i] = inputRects[i];
                var shaderInputTypes = ComputeSharp.D2D1.Interop.D2D1PixelShader.GetInputTypes<TPixelShader>().Span;

                // Only simple inputs bound the output, because each output pixel reads the same
                // position in them; complex inputs may be sampled anywhere and add no bound.
                // Example: simple inputs spanning (0,0)-(10,10) and (5,5)-(15,15) give a union of
                // (0,0)-(15,15). The first simple input is unioned with an empty rect.
                if (shaderInputTypes[i] == ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType.Simple)
                {
                    union = RectInt32.Union(union ?? RectInt32.Empty, inputRects[i]);
                }
            }

            // With no simple inputs, for example when every input is complex or there are none,
            // the output is unbounded.
            outputRect = union ?? RectInt32.LogicallyInfinite;

            // No opaque area is reported, whatever opaque sub-rects the inputs have.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            int shaderInputCount = ComputeSharp.D2D1.Interop.D2D1PixelShader.GetInputCount<TPixelShader>();
            // Same count check as the forward mapping, because the span is filled by shader input
            // index.
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, shaderInputCount, "inputRects.Length");

            // Reverse mapping: a simple input needs exactly the requested region, while a complex
            // input may need any pixel, so its whole extent is requested.
            for (int inputIndex = 0; inputIndex < shaderInputCount; ++inputIndex)
            {
                var shaderInputType = ComputeSharp.D2D1.Interop.D2D1PixelShader.GetInputTypes<TPixelShader>().Span[inputIndex];

                switch (shaderInputType)
                {
                    case ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType.Simple:
                        inputRects[inputIndex] = outputRect;
                        break;

                    case ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType.Complex:
                        inputRects[inputIndex] = RectInt32.LogicallyInfinite;
                        break;

                    // Any other input kind is rejected instead of being given a guessed region.
                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(shaderInputType, "inputType");
                }
            }
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            // inputIndex is not checked against the input count here; an index past the shader's
            // inputs fails in the span indexer.
            var shaderInputType = ComputeSharp.D2D1.Interop.D2D1PixelShader.GetInputTypes<TPixelShader>().Span[inputIndex];

            switch (shaderInputType)
            {
                case ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType.Simple:
                    // A change in a simple input reaches only the same output pixels.
                    invalidOutputRect = invalidInputRect;
                    break;

                case ComputeSharp.D2D1.Interop.D2D1PixelShaderInputType.Complex:
                    // A change in a complex input may reach any output pixel, so the whole output
                    // is invalidated.
                    invalidOutputRect = RectInt32.LogicallyInfinite;
                    break;

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(shaderInputType, "inputType");
            }
        }
    }
}
