using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicRhombusShader
            : IPixelShader<MosaicRhombusShader>
        {
            // cos(45°) = sin(45°), used to rotate between the pixel grid
            // and the diamond lattice.
            private const float cos45 = 0.70710677f;

            public readonly ShaderConstants constants;

            static IPixelShaderTransformImpl IPixelShader<MosaicRhombusShader>.CreateTransform(
                in MosaicRhombusShader shader) => new MosaicRhombusShaderTransform(in shader);

            /// <summary>
            /// Shades the pixel.  Everything is in scene space.  Each tile is
            /// filled with a flat color sampled near its center (with a
            /// per-tile jittered sampling position and lightness), crossfaded
            /// toward the neighboring tile's flat color near an edge, lit by an
            /// optional edge bevel, and finally blended with the grout color.
            /// </summary>
            public Float4 Execute()
            {
                Float2 pixel = D2D.GetScenePosition().XY;
                // The floored position is used for all lattice lookups so every point in a pixel
                // maps to the same tile and edge distance.
                Float2 pixelCeiling = Hlsl.Floor(pixel);

                // xy is the tile's cell index, zw its scene-space center.
                Float4 tile = GetTile(pixelCeiling);

                // All of the tile's random parameters -- the sampling jitter and
                // the lightness noise -- come from one random stream seeded by
                // the cell index, so they are a fixed property of the cell.
                uint state = HlslRandom.PcgInitializedSeed(
                    constants.seed,
                    tile.XY);
                // The order of these draws is part of each tile's identity; reordering them
                // changes every tile's jitter and lightness for a given seed.
                float jitterX = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;
                float jitterY = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;
                float lightnessNoise = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;

                // Flooring and adding 0.5 snaps the jittered position to a pixel center, so with
                // point filtering every pixel of the tile reads the same texel. Example: center
                // 10.3 plus jitter 2.4 gives floor(12.7) + 0.5 = 12.5.
                Float2 samplePosition = Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                // The sampler takes an offset from the current pixel rather than an absolute
                // position, so the fixed sample point is converted to an offset.
                Float2 sampleOffset = samplePosition - pixel;
                Float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixelCeiling);

                float groutMask = 0;

                // Grout only applies for a positive half width; otherwise the mask stays 0 and the
                // grout lerp leaves the tile color unchanged.
                if (constants.groutHalfWidth > 0.0f)
                {
                    // smoothstep rather than a hard in/out step, so the grout
                    // edge is soft.
                    groutMask = 1 - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                // With noise in [-1, 1], lightness lies in [1 - lightnessJitter, 1 +
                // lightnessJitter]; e.g. jitter 0.2 and noise -0.5 gives 0.9.
                float lightness = 1 + lightnessNoise * constants.lightnessJitter;

                // The tile's own flat color, its lightness jittered.
                Float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                // Within half a pixel of an edge, crossfade toward the flat
                // color of the tile across the nearest edge so the boundary
                // is not a hard step.
                if (edgeDistance < 0.5f)
                {
                    Float4 neighborTile = GetEdgeNeighborTile(pixelCeiling);
                    Float4 neighborFlat = GetTileFlatColor(neighborTile, pixel);
                    // At edgeDistance 0 the weight is 0.5, so the two tiles meet at an even mix;
                    // at -0.5 it would be all neighbor, but edgeDistance here is never negative,
                    // so the fade runs from 50/50 at the edge to all own color half a pixel in.
                    float weight = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                    flatRgb = Hlsl.Lerp(neighborFlat.RGB, flatRgb, (Float3)weight);
                    flatAlpha = Hlsl.Lerp(neighborFlat.A, flatAlpha, weight);
                }

                // Apply the bevel lighting.
                Float3 litTile = flatRgb * GetBevelModulation(pixelCeiling, edgeDistance);

                // The lit color may not exceed the flat color or 1, whichever
                // is larger.
                Float3 litCeiling = Hlsl.Max(flatRgb, new Float3(1, 1, 1));
                // Capping at the larger of the flat color and 1 lets the bevel brighten up to
                // white without dimming colors already above 1.
                Float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
                return new Float4(grouted, flatAlpha);
            }

            /// <summary>
            /// Rotates a scene-space position into the diamond (45°-rotated)
            /// lattice and scales it to tile units, so each tile is a unit cell
            /// of that lattice.
            /// </summary>
            Float2 GetLattice(Float2 pixel)
            {
                Float2 centered = pixel - constants.center;

                // cos45 == sin45, so these two rows share one factor.
                Float2 rotated = new Float2(
                    (centered.X + centered.Y) * cos45,
                    (centered.Y - centered.X) * cos45);

                // After rotation the distance is still in pixels; multiplying by the reciprocal
                // tile size turns one tile into one lattice unit.
                return rotated * constants.invTileSize;
            }

            /// <summary>
            /// The scene-space center of the integer lattice cell at
            /// <paramref name="index"/> -- the inverse of the tile index part
            /// of <see cref="GetLattice"/>.
            /// </summary>
            Float2 GetCellCenter(Float2 index)
            {
                // Rotating by -45° maps lattice (x, y) back to scene (x - y, x + y) * cos45,
                // undoing GetLattice's rotation.
                Float2 local = (index + 0.5f) * constants.tileSize;

                return new Float2(
                    (local.X - local.Y) * cos45,
                    (local.X + local.Y) * cos45) + constants.center;
            }

            /// <summary>
            /// The (floor, floor) integer tile index plus the tile's scene-space
            /// center.
            /// </summary>
            Float4 GetTile(Float2 point)
            {
                Float2 index = Hlsl.Floor(GetLattice(point));
                Float2 cellCenter = GetCellCenter(index);

                return new Float4(index.X, index.Y, cellCenter.X, cellCenter.Y);
            }

            /// <summary>
            /// How far (in scene-space pixels) <paramref name="point"/> lies
            /// from the nearest tile edge: largest at the tile's center, zero
            /// on an edge.
            /// </summary>
            float GetEdgeDistance(Float2 point)
            {
                Float2 lattice = GetLattice(point);
                // The cell offset is folded to absolute distances from the cell center, each in
                // [0, 0.5].
                Float2 local = Hlsl.Abs(lattice - Hlsl.Floor(lattice) - 0.5f);

                // In tile units the largest offset from the cell center is at most 0.5, so this
                // ranges from 0 on an edge to tileSize/2 at the center. Example: tileSize 20,
                // local (0.1, 0.3) gives (0.5 - 0.3) * 20 = 4 pixels.
                return (0.5f - Hlsl.Max(local.X, local.Y)) * constants.tileSize;
            }

            /// <summary>
            /// The tile index and scene-space center of the neighbor across the
            /// nearest of the tile's four edges.  Everything returned is a pure
            /// function of the shared lattice.
            /// </summary>
            Float4 GetEdgeNeighborTile(Float2 point)
            {
                Float2 lattice = GetLattice(point);
                Float2 index = Hlsl.Floor(lattice);
                Float2 offset = lattice - index - 0.5f;

                // Step toward whichever edge of the lattice cell is nearest.
                Float2 step;

                // Ties go to the X axis, so a pixel exactly on a lattice diagonal still picks one
                // neighbor deterministically.
                if (Hlsl.Abs(offset.X) >= Hlsl.Abs(offset.Y))
                {
                    step = new Float2(offset.X >= 0 ? 1.0f : -1.0f, 0.0f);
                }
                else
                {
                    step = new Float2(0.0f, offset.Y >= 0 ? 1.0f : -1.0f);
                }

                Float2 neighborIndex = index + step;
                Float2 cellCenter = GetCellCenter(neighborIndex);

                return new Float4(neighborIndex.X, neighborIndex.Y, cellCenter.X, cellCenter.Y);
            }

            /// <summary>
            /// The tile's own flat color (with its lightness jittered) and its
            /// original alpha.  <paramref name="tile"/>'s <c>xy</c> is the cell
            /// index the per-tile parameters are hashed from and its <c>zw</c> is
            /// the scene-space cell center; the jitter nudges only the sampling
            /// position, which is snapped to a pixel center (n + 0.5).
            /// </summary>
            Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
            {
                // This must draw the same three values in the same order as Execute does, or a
                // tile's flat color seen from a neighbor would differ from the color the tile
                // paints itself, and the crossfade would show a seam.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;
                float jitterY = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;
                float lightnessNoise = (HlslRandom.PcgNextFloat(ref state) * 2) - 1;

                Float2 samplePosition = Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                Float2 sampleOffset = samplePosition - scenePosition;
                Float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float lightness = 1 + lightnessNoise * constants.lightnessJitter;

                return new Float4(tileColor.RGB * lightness, tileColor.A);
            }

            /// <summary>
            /// A shading factor for the tile's RGB so each tile reads as slightly
            /// raised toward its center.  The height field from <see cref="GetHeight"/>
            /// is differentiated with central differences one scene pixel either
            /// side, the resulting normal is lit by <c>lightDirection</c>, and the
            /// result is blended in by <c>bevelDepth</c>.
            /// </summary>
            float GetBevelModulation(Float2 pixel, float edgeDistance)
            {
                // A zero or negative depth skips the four height samples and leaves the color
                // unlit.
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Beyond the bevel ramp (plus the one-pixel reach of the
                // differences) the height field is flat.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                // Central differences span two pixels, so the slope is twice the per-pixel
                // gradient before reliefGain scales it.
                float heightLeft = GetHeight(pixel - new Float2(1, 0));
                float heightRight = GetHeight(pixel + new Float2(1, 0));
                float heightUp = GetHeight(pixel - new Float2(0, 1));
                float heightDown = GetHeight(pixel + new Float2(0, 1));

                Float2 slope = new Float2(
                    heightRight - heightLeft,
                    heightDown - heightUp) * constants.reliefGain;

                // The negated slope tilts the normal away from rising height, so sides that face
                // the light brighten.
                Float3 normal = Hlsl.Normalize(new Float3(-slope.X, -slope.Y, 1));

                float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                // The factor 2 makes a shade of 0.5 neutral; full depth ranges from 0 (dark) to 2
                // (bright).
                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            float GetHeight(Float2 pixel)
            {
                float edgeDistance = GetEdgeDistance(pixel);
                // Height rises smoothly from 0 on an edge to 1 at bevelRamp pixels in, and stays
                // flat beyond, which is why the caller can skip far-from-edge pixels.
                return Hlsl.SmoothStep(0.0f, constants.bevelRamp, edgeDistance);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicRhombusShader>(effectImpl);
            }
        }

        private sealed partial class MosaicRhombusShaderTransform
            : RefTrackedObject,
            IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;
        }
    }
}
