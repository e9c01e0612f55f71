using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using CommunityToolkit.HighPerformance.Buffers;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Windows;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        /// <summary>
        /// Computes the effect's output pixel by pixel.
        /// </summary>
        internal readonly partial struct MosaicCobblestoneShader
            : IPixelShader<MosaicCobblestoneShader>
        {
            public Float4 Execute()
            {
                // The output pixel's top-left corner, in device pixels.
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // Flooring to the pixel's integer corner keeps the lattice position stable for
                // every sample in the pixel.
                Float2 pixel = Hlsl.Floor(scenePosition);

                // The lattice is centered on constants.center and scaled so that one tile spans
                // one lattice unit.
                Float2 lattice = (pixel - constants.center) * constants.invTileSize;

                Float4 nearest = GetNearestSite(lattice);
                Float2 nearestDelta = lattice - nearest.ZW;
                float nearestDistanceSquared = Hlsl.Dot(nearestDelta, nearestDelta);

                // The 3×3 block of cells around the pixel's own cell is searched for neighbor
                // sites. This assumes a site never strays more than one cell from its own.
                Float2 homeCell = Hlsl.Floor(lattice);

                float distance1 = float.MaxValue;
                Float2 outward1 = default;
                Float4 neighborSite = nearest;

                float distance2 = float.MaxValue;
                Float2 outward2 = default;

                for (float dj = -1.0f; dj <= 1.0f; dj += 1.0f)
                {
                    for (float di = -1.0f; di <= 1.0f; di += 1.0f)
                    {
                        Float2 cell = homeCell + new Float2(di, dj);

                        // The nearest site's own cell is skipped. Its bisector with itself would
                        // divide zero by zero.
                        if (cell.X == nearest.X && cell.Y == nearest.Y)
                        {
                            continue;
                        }

                        Float4 site = GetSite(cell);

                        // How far the pixel sits from the perpendicular bisector between
                        // this site and the nearest one, in lattice units.
                        Float2 delta = lattice - site.ZW;
                        float distanceSquared = Hlsl.Dot(delta, delta);
                        Float2 betweenSites = site.ZW - nearest.ZW;
                        float betweenLength = Hlsl.Length(betweenSites);
                        // For two sites a and b, |p-b|² - |p-a|² divided by 2|b-a| is the signed
                        // distance from p to their perpendicular bisector. It is positive on the
                        // nearest site's side. For example, sites 1 unit apart with the pixel on
                        // the nearest site give (1 - 0) / 2 = 0.5.
                        float bisectorDistance = (distanceSquared - nearestDistanceSquared) / (2.0f * betweenLength);

                        // The two smallest bisector distances are kept. The closest gives the edge
                        // the pixel is near. The second lets the bevel shade corners where two
                        // edges meet.
                        if (bisectorDistance < distance1)
                        {
                            distance2 = distance1;
                            outward2 = outward1;
                            distance1 = bisectorDistance;
                            outward1 = betweenSites / betweenLength;
                            neighborSite = site;
                        }
                        else if (bisectorDistance < distance2)
                        {
                            distance2 = bisectorDistance;
                            outward2 = betweenSites / betweenLength;
                        }
                    }
                }

                // Distances are converted from lattice units to image pixels, so grout width, seam
                // blending and bevel thresholds are all measured in pixels.
                distance1 *= constants.tileSize;
                distance2 *= constants.tileSize;

                float edgeDistance = distance1;

                Float4 tile = new Float4(
                    nearest.X,
                    nearest.Y,
                    (nearest.Z * constants.tileSize) + constants.center.X,
                    (nearest.W * constants.tileSize) + constants.center.Y);

                // The seed depends only on the tile's cell and the user seed. Every pixel of a
                // tile therefore draws the same jitter and lightness values, which keeps the tile
                // a flat color.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

                // Each draw is mapped from [0,1) to [-1,1), so jitter and lightness vary
                // symmetrically around zero.
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                // The sample is snapped to a pixel center (floor + 0.5), so all pixels of a tile
                // read the same source texel. The offset is relative to scenePosition because
                // SampleInputAtOffset is relative to the current pixel.
                Float2 samplePosition = Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                Float2 sampleOffset = samplePosition - scenePosition;

                Float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float bevel = MosaicEdgeShading.GetBevelModulation(
                    distance1,
                    outward1,
                    distance2,
                    outward2,
                    constants);

                float lightness = 1.0f + (lightnessNoise * constants.lightnessJitter);
                Float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                // Only pixels within half a pixel of a seam are blended. There the weight goes
                // from 0.5 at the bisector to 1 at 0.5 pixels inside. This mixes in the neighbor's
                // flat color to antialias the seam.
                if (edgeDistance < 0.5f)
                {
                    Float4 neighborTile = new Float4(
                        neighborSite.X,
                        neighborSite.Y,
                        (neighborSite.Z * constants.tileSize) + constants.center.X,
                        (neighborSite.W * constants.tileSize) + constants.center.Y);

                    Float4 neighborFlat = GetTileFlatColor(neighborTile, scenePosition);

                    float weight = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);

                    flatRgb = Hlsl.Lerp(neighborFlat.RGB, flatRgb, weight);

                    flatAlpha = Hlsl.Lerp(neighborFlat.A, flatAlpha, weight);
                }

                Float3 litTile = flatRgb * bevel;

                // Bevel brightening is capped at 1, or at the flat color if that is already above
                // 1. Highlights cannot push a normal tile past white, and HDR values are not
                // darkened.
                Float3 litCeiling = Hlsl.Max(flatRgb, new Float3(1.0f, 1.0f, 1.0f));

                // With zero grout width the smoothstep is skipped entirely, so tiles meet with no
                // grout line.
                float grouted = constants.groutHalfWidth > 0.0f
                    ? 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance)
                    : 0.0f;

                // Alpha comes from the flat, seam-blended tile and never from the grout. Grout
                // takes the tile's alpha under it.
                return new Float4(Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, grouted), flatAlpha);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicCobblestoneShader>(effectImpl);
            }
        }

        private sealed class MosaicCobblestoneShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicCobblestoneShaderTransform(in MosaicCobblestoneShader shader)
            {
                // Pixels can be read up to about 1.2 tiles from the output pixel, plus the full
                // jitter. The tiles are cell-based and jittered, plus the sample jitter, plus 2
                // pixels of slack for floor and rounding. With tileSize 20 and jitter 5, that
                // gives Ceiling(29) + 2 = 31.
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 1.2 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // The effect has exactly one input, so any other count is rejected.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // No opaque sub-rect is reported, since grout color blending and tile alpha can
                // make any output pixel transparent.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // The same margin serves both directions. An input pixel can affect any output
                // pixel within maxSampleOffset, and an output pixel can read any input within it.
                // The math is done in 64 bits so that inflating near the Int32 limits cannot
                // overflow before clamping.
                RectInt64 expanded = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);
                // Clamping to the logically infinite rect keeps the result convertible back to
                // RectInt32.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(expanded, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

        public sealed partial class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            protected internal override string GetDisplayName()
            {
                return PdnResources.GetString("MosaicEffect.Name");
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Stylize;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Rebuilds the image out of flat tiles of color separated by lines of grout, in the manner of a laid mosaic.";
            }

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The shape of each tile in the mosaic.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicTileShape> TileShape
                => CreateEnumPropertyAccessor<PdnMosaicTileShape>(0, tileShapeSpec);

            /// <summary>
            /// The size of a tile, in image pixels.
            /// </summary>
            public EffectPropertyAccessor<float> TileSize
                => CreateFloatPropertyAccessor(1, tileSizeSpec);

            /// <summary>
            /// The width of the grout lines between tiles, in image pixels.
            /// Zero leaves the tiles contiguous.
            /// </summary>
            public EffectPropertyAccessor<float> GroutWidth
                => CreateFloatPropertyAccessor(2, groutWidthSpec);

            /// <summary>
            /// The color of the grout lines.
            /// </summary>
            public EffectPropertyAccessor<ColorRgb96Float> GroutColor
                => CreateColorRgb96FloatAsVector3FloatPropertyAccessor(3, groutColorSpec);

            /// <summary>
            /// How strongly each tile's edges are beveled and shaded.
            /// </summary>
            public EffectPropertyAccessor<float> BevelDepth
                => CreateFloatPropertyAccessor(4, bevelDepthSpec);

            /// <summary>
            /// The direction the bevel's light comes from, in degrees.
            /// </summary>
            public EffectPropertyAccessor<float> LightAngle
                => CreateFloatPropertyAccessor(5, lightAngleSpec);

            /// <summary>
            /// How far each tile's brightness varies, as a fraction up or down from flat.
            /// </summary>
            public EffectPropertyAccessor<float> LightnessJitter
                => CreateFloatPropertyAccessor(6, lightnessJitterSpec);

            /// <summary>
            /// How far each tile's sample position scatters around its own site.
            /// </summary>
            public EffectPropertyAccessor<float> PositionJitter
                => CreateFloatPropertyAccessor(7, positionJitterSpec);

            /// <summary>
            /// How each tile's own flat color is derived from the image underneath it.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicTileColorMode> TileColorMode
                => CreateEnumPropertyAccessor<PdnMosaicTileColorMode>(8, tileColorModeSpec);

            /// <summary>
            /// The point the tile lattice is centered on.
            /// </summary>
            public EffectPropertyAccessor<Point2Float> Center
                => CreatePoint2FloatAsVector2FloatPropertyAccessor(9, centerSpec);

            /// <summary>
            /// Selects which of the random tilings the pattern is drawn from.
            /// </summary>
            public EffectPropertyAccessor<uint> Seed
                => CreateUInt32PropertyAccessor(10, seedSpec);

            public EffectPropertyAccessor<IDeviceColorContext?> InputColorContext => CreateColorContextPropertyAccessor(11);

            /// <summary>
            /// How the image's alpha channel is treated.
            /// </summary>
            public EffectPropertyAccessor<PdnMosaicAlphaMode> AlphaMode
                => CreateEnumPropertyAccessor<PdnMosaicAlphaMode>(12, alphaModeSpec);
        }
    }
}
