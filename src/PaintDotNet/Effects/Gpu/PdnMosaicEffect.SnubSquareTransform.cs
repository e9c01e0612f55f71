/*
 * Declares two mosaic pixel shaders for Direct2D and the transform that tells Direct2D which
 * regions the snub-square shader reads and writes. The square shader builds its transform from its
 * own constants, while the snub-square shader exposes a native stdcall entry point that creates
 * its effect. The snub-square transform computes one padding distance at construction. Every
 * rectangle mapping grows rectangles by that distance and clamps them to the logically infinite
 * rectangle, and both region mappings expect exactly three inputs.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicSquareShader
            : IPixelShader<MosaicSquareShader>
        {
            public readonly ShaderConstants constants;

            /// <summary>
            /// Builds the rectangle-mapping transform from this shader instance's constants.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<MosaicSquareShader>.CreateTransform(in MosaicSquareShader shader)
            {
                return new MosaicSquareShaderTransform(in shader);
            }
        }

        internal readonly partial struct MosaicSnubSquareShader
            : IPixelShader<MosaicSnubSquareShader>
        {
            /// <summary>
            /// Native code can call this through a function pointer; it returns the int status from
            /// CreateEffectUnsafe and writes the new effect through effectImpl.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicSnubSquareShader>(effectImpl);
            }
        }

        private sealed class MosaicSnubSquareShaderTransform
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            /// <summary>
            /// Padding in pixels, fixed at construction and applied to every rectangle mapping.
            /// </summary>
            private readonly int maxSampleOffset;

            /// <summary>
            /// For tileSize 10 and jitterAmount 1: 7.07 + 1 = 8.07, ceiling 9, plus 2 gives an
            /// offset of 11.
            /// </summary>
            public MosaicSnubSquareShaderTransform(in MosaicSnubSquareShader shader)
            {
                // Half the square's diagonal (tile * sqrt(2) / 2) plus the jitter range, padded.
                this.maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * Math.Sqrt(0.5) + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                // MapInvalidRect ignores the index, so each input is padded by the same offset.
                MapInvalidRect(0, inputRects[0], out RectInt32 squareRect);
                MapInvalidRect(1, inputRects[1], out RectInt32 evenRect);
                MapInvalidRect(2, inputRects[2], out RectInt32 oddRect);
                outputRect = RectInt32.Union(RectInt32.Union(squareRect, evenRect), oddRect);
                // A zero opaque rectangle declares no part of the output opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                // Because padding is symmetric and index-independent, one mapped rectangle serves
                // all three inputs.
                MapInvalidRect(0, outputRect, out var mappedInputRect);
                inputRects.Fill(mappedInputRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit avoids overflow when the rectangle already reaches the
                // 32-bit limits.
                RectInt64 inflated = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

    }
}
