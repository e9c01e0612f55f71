/*
 * Renders a herringbone mosaic as a Direct2D pixel shader, and also holds the native-effect entry
 * point and rectangle-mapping transform for a sibling fish-scale shader. For each output pixel,
 * the herringbone shader finds the brick that contains it and seeds a random generator from that
 * brick's id. It then samples one colour from one of its two inputs, near the brick centre. Grout,
 * per-brick lightness and a bevel lit from a height field built on edge distance are layered over
 * that colour. The transform widens every rectangle by the farthest distance a pixel may sample.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        internal readonly partial struct MosaicFishScaleShader
        {
            /// <summary>
            /// Unmanaged stdcall callback through which Direct2D asks for a native effect instance;
            /// the result is an HRESULT-style int and the new instance is written through the
            /// pointer.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateNativeEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicFishScaleShader>(effectImpl);
            }
        }

        private sealed class MosaicFishScaleShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicFishScaleShaderTransform(in MosaicFishScaleShader shader)
            {
                // Upper bound on how far a sample lands from its pixel: brick centre distance plus
                // jitter, rounded up, plus two pixels of margin. For example, tileSize 10 and
                // jitter 3 give ceil(15.2) + 2 = 18.
                this.maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 1.22 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // No output pixel is reported opaque, because alpha comes from whatever was
                // sampled.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Grown in 64-bit so the inflation cannot overflow, then clipped to the logically
                // infinite rect before narrowing back to 32 bits.
                RectInt64 inflated = RectInt64.Inflate((RectInt64)invalidInputRect, this.maxSampleOffset, this.maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

        [D2DInputCount(2)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputComplex(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(
            bufferPrecision: D2D1BufferPrecision.Float32,
            channelDepth: D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicHerringboneShader
            : IPixelShader<MosaicHerringboneShader>
        {
            public readonly ShaderConstants constants;

            static IPixelShaderTransformImpl IPixelShader<MosaicHerringboneShader>
                .CreateTransform(in MosaicHerringboneShader shader)
            {
                return new MosaicHerringboneShaderTransform(in shader);
            }

            public float4 Execute()
            {
                float2 scenePosition = D2D.GetScenePosition().XY;
                float2 pixel = Floor(scenePosition);

                float4 tile = GetTile(pixel);
                uint seed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

                float jitterX = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;

                // Snapping to a pixel centre keeps point sampling on one texel, so the whole brick
                // gets a single colour.
                float2 samplePosition = Floor(
                    tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                float2 sampleOffset = samplePosition - scenePosition;

                float2 walk = Floor((pixel - constants.center) * constants.invTileSize);
                float selector = walk.X + walk.Y;
                // A floored modulo that keeps the section in 0..3 even for negative cells:
                // selector -1 gives -1 - 4 * (-1) = 3. Sections 0 and 1 (horizontal bricks) read
                // input 0; sections 2 and 3 read input 1.
                float section = selector - 4.0f * Floor(selector * 0.25f);
                float4 herringboneData = (section < 1.5f)
                    ? D2D.SampleInputAtOffset(0, sampleOffset)
                    : D2D.SampleInputAtOffset(1, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixel);

                float groutMask = 0.0f;
                if (constants.groutHalfWidth > 0.0f)
                    groutMask = 1.0f - SmoothStep(
                        constants.groutInner, constants.groutOuter, edgeDistance);

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                float3 flatColor = herringboneData.RGB * lightness;
                float3 litColor = flatColor * GetBevelModulation(pixel, edgeDistance);

                // A bevel may brighten up to 1, but never beyond the flat colour when that is
                // already above 1.
                float3 ceilingColor = Max(flatColor, new float3(1.0f, 1.0f, 1.0f));

                return new float4(Lerp(Min(litColor, ceilingColor), constants.groutColor, (float3)groutMask), herringboneData.A);
            }

            private float4 GetTile(float2 point)
            {
                // Cell (3,2) has selector 5, which is section 1, so column 2. That gives brick id
                // (4,2) and centre (3 * tileSize, 2.5 * tileSize) from the origin. Its partner
                // cell (2,2) is section 0 and gives the same column.
                float2 cell = Floor((point - constants.center) * constants.invTileSize);
                float selector = cell.X + cell.Y;
                float section = selector - 4.0f * Floor(selector * 0.25f);
                if (section < 1.5f)
                {
                    // Horizontal brick: two cells wide, one cell tall.
                    float column = section < 0.5f ? cell.X : cell.X - 1.0f;
                    return new float4(
                        column * 2.0f,
                        cell.Y,
                        (column + 1.0f) * constants.tileSize + constants.center.X,
                        (cell.Y + 0.5f) * constants.tileSize + constants.center.Y);
                }

                // Vertical brick: one cell wide, two cells tall.
                float row = section < 2.5f ? cell.Y : cell.Y - 1.0f;
                return new float4(
                    cell.X * 2.0f + 1.0f,
                    row,
                    (cell.X + 0.5f) * constants.tileSize + constants.center.X,
                    (row + 1.0f) * constants.tileSize + constants.center.Y);
            }

            private float GetEdgeDistance(float2 point)
            {
                float2 lattice = (point - constants.center) * constants.invTileSize;
                float2 cell = Floor(lattice);
                float2 local = lattice - cell;
                float selector = cell.X + cell.Y;
                float section = selector - 4.0f * Floor(selector * 0.25f);
                float acrossDistance;
                float alongDistance;
                if (section < 1.5f)
                {
                    float column = section < 0.5f ? cell.X : cell.X - 1.0f;
                    // Fraction along the two-cell brick. For example, lattice.X at column + 1.5
                    // gives 0.75, so with tileSize 10 the distance is min(0.75, 0.25) * 20 = 5
                    // pixels.
                    float along = (lattice.X - column) * 0.5f;
                    acrossDistance = Min(local.Y, 1.0f - local.Y) * constants.tileSize;
                    alongDistance = Min(along, 1.0f - along) * (2.0f * constants.tileSize);
                }
                else
                {
                    float row = section < 2.5f ? cell.Y : cell.Y - 1.0f;
                    float along = (lattice.Y - row) * 0.5f;
                    acrossDistance = Min(local.X, 1.0f - local.X) * constants.tileSize;
                    alongDistance = Min(along, 1.0f - along) * (2.0f * constants.tileSize);
                }

                // Pixel distance to the nearest side of the brick; GetHeight and the grout mask
                // both rely on it.
                return Min(acrossDistance, alongDistance);
            }

            private float GetBevelModulation(float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Farther inside than ramp + 1 pixels, the neighbours also sit on the height
                // plateau, so the slope is zero. This skips four edge-distance evaluations.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new float2(0.0f, 1.0f));
                // Central differences of the height field give the slope; reliefGain scales how
                // steep the bevel appears.
                float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
                float shade = Saturate(Dot(Normalize(new float3(-slope.X, -slope.Y, 1.0f)), constants.lightDirection));
                // A shade of 0.5 leaves the colour unchanged. bevelDepth blends between no effect
                // (0) and a full 0 to 2 range (1).
                return Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            private float GetHeight(float2 pixel)
            {
                // Height is 0 on a brick edge and rises smoothly to 1 once bevelRamp pixels
                // inside.
                return SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
            }
        }
    }
}
