/*
 * Supplies part of a GPU mosaic effect: a hexagon pixel shader's bevel lighting, the transform
 * that tells Direct2D how far the shader reads around each pixel, and a packer that splits a 32x32
 * cell grid into random rectangles. The shader turns an edge distance into a height, then shades
 * it from its local slope. The transform inflates every rectangle it maps by one precomputed
 * sample reach. The packer writes one float4 per cell describing where that cell sits inside its
 * rectangle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    using AutoConstructorAttribute = PaintDotNet.Direct2D1.Effects.RepeatedAutoConstructorAttribute; // .9.cs holds the [AutoConstructor] of MosaicHexagonShader
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicHexagonShader
            : IPixelShader<MosaicHexagonShader>
        {
            /// <summary>
            /// Takes central differences of the height one pixel to each side to get a slope scaled
            /// by reliefGain, builds a surface normal from it and lights it with a clamped dot
            /// product. With shade 0.5 the result is Lerp(1, 1, depth) = 1, so half-lit surfaces
            /// stay unchanged.
            /// </summary>
            private float GetBevelModulation(
                Float2 pixel,
                float edgeDistance)
            {
                // Returns neutral 1 when bevelling is off or the pixel is far from an edge; the
                // extra 1 matches the one-pixel reach of the neighbour samples.
                if (constants.bevelDepth <= 0f
                    || edgeDistance > constants.bevelRamp + 1f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new Float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new Float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new Float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new Float2(0.0f, 1.0f));

                Float2 slope = new Float2(heightRight - heightLeft, heightDown - heightUp)
                    * constants.reliefGain;

                var normal = Hlsl.Normalize(new Float3(-slope.X, -slope.Y, 1.0f));
                var shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            /// <summary>
            /// Height ramps smoothly from 0 at the edge to 1 at bevelRamp distance and stays flat
            /// beyond, so only the ramp band gets a slope.
            /// </summary>
            private float GetHeight(Float2 pixel)
            {
                float edgeDistance = GetEdgeDistance(pixel);
                return Hlsl.SmoothStep(0f, constants.bevelRamp, edgeDistance);
            }

            /// <summary>
            /// Unmanaged stdcall entry point that lets Direct2D create the effect implementation
            /// for this shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicHexagonShader>(effectImpl);
            }
        }

        private sealed unsafe class MosaicHexagonShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicHexagonShaderTransform(
                in MosaicHexagonShader shader)
            {
                // The tile's half-diagonal (tileSize/√2) plus jitter, rounded up, plus 2 pixels of
                // margin. For example, tileSize 20 and jitter 3 give ceil(17.14) + 2 = 20.
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.7071067811865476 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // A zero opaque sub-rect claims no part of the output is known to be opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                // Reuses the same symmetric inflation, so the required input is the output grown
                // by maxSampleOffset on every side.
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit avoids overflow near the Int32 limits, and the result is
                // clamped to the logically infinite rect before narrowing back.
                RectInt64 intRect = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(intRect, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

        private static class MondrianPacker
        {
            public const int PeriodCells = 32;

            public const float MaxSampleCells = 3.5f;

            private const int maxSide = 6;

            private const int minSide = 2;

            // Packs the 32x32 cell grid into non-overlapping rectangles by recursive splitting.
            // Output: one Vector4Float per cell, index = gy * PeriodCells + gx.
            public static RentedArray<Vector4Float> Pack(
                uint seed)
            {
                RentedArray<Vector4Float> result = new RentedArray<Vector4Float>(
                    PeriodCells * PeriodCells,
                    true);

                var rng = new Pcg32Random(seed);

                // Stack-based recursion — iterative downward pre-order traversal.
                var stack = new Stack<Vector4Int32>();
                stack.Push(new Vector4Int32(0, 0, PeriodCells, PeriodCells));

                while (stack.Count > 0)
                {
                    Vector4Int32 node = stack.Pop();
                    int nx = node.X;
                    int ny = node.Y;
                    int nw = node.Z;
                    int nh = node.W;

                    // A side above 6 forces a split, and any such side is at least 4, so canSplit
                    // holds too. Leaves therefore end up 2 to 6 cells per side; for example, 3x3
                    // is always a leaf and 5x3 splits on 55 of the 100 draws.
                    bool mustSplit = nw > maxSide || nh > maxSide;
                    bool canSplit = nw >= minSide * 2 || nh >= minSide * 2;
                    bool wantsRandomSplit = rng.Next(100u) < 55u;
                    bool shouldSplit = canSplit && (mustSplit || wantsRandomSplit);

                    // Bias the split toward the region's longer axis.
                    if (shouldSplit && nw >= nh)
                    {
                        // The draw bound keeps both pieces at least minSide wide. For nw 7 the
                        // bound is 4, so left is 2 plus the draw and the right piece is 7 - left.
                        int left = minSide + (int)rng.Next((uint)(nw - minSide * 2 + 1));
                        stack.Push(new Vector4Int32(nx, ny, left, nh));
                        stack.Push(new Vector4Int32(nx + left, ny, nw - left, nh));
                    }
                    else if (shouldSplit)
                    {
                        int top = minSide + (int)rng.Next((uint)(nh - minSide * 2 + 1));
                        stack.Push(new Vector4Int32(nx, ny, nw, top));
                        stack.Push(new Vector4Int32(nx, ny + top, nw, nh - top));
                    }
                    else
                    {
                        // Leaf — fill cells with their offsets within the rectangle.
                        int halfW = nw / 2;
                        int halfH = nh / 2;
                        for (int y = 0; y < nh; y++)
                        {
                            int gy = ny + y;
                            for (int x = 0; x < nw; x++)
                            {
                                int gx = nx + x;
                                result[gy * PeriodCells + gx] = new Vector4Float(
                                    -x,
                                    -y,
                                    halfW - x,
                                    halfH - y);
                            }
                        }
                    }
                }

                // Splits only partition a region, so the leaves cover the 32x32 grid with no
                // overlap and every cell is written exactly once.
                return result;
            }
        }
    }
}
