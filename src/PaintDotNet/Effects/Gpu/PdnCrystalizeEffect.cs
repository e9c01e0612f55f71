/*
 * Crystalizes an image as a Direct2D custom effect. Impl chains a border node, set to clamp at the
 * edges, into a pixel shader node, and before each render packs the clamped cell size, a seed
 * combined from Seed and SeedInstance, and the quality into the shader's constants. For each of q
 * × q sample points in a pixel, the shader finds the nearest random crystal point and reads the
 * input there with point filtering, then averages the samples into the pixel's colour.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Crystalize: the image becomes flat crystals, the Voronoi cells of one random point per cell
/// of a CellSize grid, each filled with the colour under its point.
/// </summary>
public sealed partial class PdnCrystalizeEffect
    : CustomEffect<PdnCrystalizeEffect.Props>
{
    public PdnCrystalizeEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// CellSize is the grid spacing in pixels, from 2 to 250 with a default of 8.
        /// </summary>
        private static readonly EffectPropertyValueSpec cellSizeSpec = new(8f, 2f, 250f);
        private static readonly EffectPropertyValueSpec seedSpec = new(0, 0, 255);
        /// <summary>
        /// SeedInstance is folded into the high bits of the shader seed in OnPrepareForRender.
        /// </summary>
        private static readonly EffectPropertyValueSpec seedInstanceSpec = new(0, 0, 255);
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Crystalize";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Breaks the image into flat crystal-shaped cells.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> CellSize => CreateFloatPropertyAccessor(0, cellSizeSpec);

        public EffectPropertyAccessor<int> Seed => CreateInt32PropertyAccessor(1, seedSpec);

        public EffectPropertyAccessor<int> SeedInstance => CreateInt32PropertyAccessor(2, seedInstanceSpec);

        /// <summary>
        /// Quality q takes q x q samples per pixel, which smooths the crystals' edges.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Clamps the input at its edges so that reads past the image find a colour. It is the
        /// first node in the graph.
        /// </summary>
        private EffectTransform<BorderEffect2>? border;
        /// <summary>
        /// The crystal shader. It reads only the border node's output and is the output node of the
        /// graph.
        /// </summary>
        private EffectTransform<PixelShaderEffect<Shader>>? shader;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.CellSize.SetValue(8f);
            this.Properties.Seed.SetValue(0);
            this.Properties.SeedInstance.SetValue(0);
            this.Properties.Quality.SetValue(2);

            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            // A crystal whose point lies past the image takes the nearest edge pixel.
            this.border.Effect.Properties.EdgeMode.SetValue(BorderEdgeMode2.Clamp);

            // The data path is effect input 0, then the border node, then the shader, then the
            // output. The shader never sees the raw input.
            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            float cellSize = Math.Clamp(this.Properties.CellSize.GetValue(), 2f, 250f);
            // Seed, in 0..255, fills the low 8 bits and SeedInstance is shifted above it. For
            // example, SeedInstance 3 and Seed 5 give 768 ^ 5 = 773.
            uint seed = ((uint)this.Properties.SeedInstance.GetValue() << 8) ^ (uint)this.Properties.Seed.GetValue();
            // Clamped to 1..5, so the shader takes between 1 and 25 samples per pixel.
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);

            this.shader!.Effect.Properties.Constants.SetValue(new Shader(cellSize, seed, quality));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        /// <summary>
        /// Grid spacing in pixels. Positions are divided by it to reach cell units and multiplied
        /// by it to get back.
        /// </summary>
        private readonly float cellSize;
        private readonly uint seed;
        private readonly int quality;

        public Shader(float cellSize, uint seed, int quality)
        {
            this.cellSize = cellSize;
            this.seed = seed;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The point of the crystal nearest to <paramref name="position"/> (in cells): of the
        /// random points of the 3 x 3 cells around it, the closest.
        /// </summary>
        internal static float2 GetNearestPoint(uint seed, float2 position)
        {
            // The cell that holds the position; for example, (2.5, 0.625) lies in cell (2, 0).
            float2 cell = Hlsl.Floor(position);
            float2 nearest = cell;
            // Starting far above any real distance lets the first neighbour checked always win the
            // first comparison.
            float nearestDistance = 1e12f;

            // Only this cell and its eight neighbours are searched, so each sample costs nine
            // point lookups.
            for (int y = -1; y <= 1; ++y)
            {
                for (int x = -1; x <= 1; ++x)
                {
                    float2 other = cell + new float2(x, y);
                    // Each cell's point is seeded only by the seed and the cell's coordinates.
                    // Every pixel therefore computes the same point for a given cell, and
                    // neighbouring pixels agree on where the crystals are.
                    uint state = HlslRandom.PcgInitializedSeed(seed, other);
                    // Both draws are added to the cell's corner, so the point lies inside its own
                    // cell.
                    float2 point = other + new float2(HlslRandom.PcgNextFloat(ref state), HlslRandom.PcgNextFloat(ref state));
                    // Squared distance is enough for finding the smallest, so no square root is
                    // taken.
                    float distance = Hlsl.Dot(point - position, point - position);
                    if (distance < nearestDistance)
                    {
                        nearestDistance = distance;
                        nearest = point;
                    }
                }
            }

            return nearest;
        }

        public float4 Execute()
        {
            // Scene positions fall on pixel centres, so subtracting half a pixel moves to the
            // pixel's top-left corner, where the sample grid starts.
            float2 position = D2D.GetScenePosition().XY - new float2(0.5f, 0.5f);
            float4 sum = float4.Zero;
            float step = 1f / quality;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    // Quality 2 gives a step of 0.5 and sample offsets of 0.25 and 0.75 across the
                    // pixel; quality 1 samples the pixel centre only.
                    float2 sample = position + (new float2(x + 0.5f, y + 0.5f) * step);
                    // Dividing by cellSize puts the sample in cell units and multiplying brings
                    // the nearest point back to pixels. With cellSize 8, a sample at (20, 5) is
                    // searched at (2.5, 0.625).
                    float2 point = GetNearestPoint(this.seed, sample / this.cellSize) * this.cellSize;
                    // The input is declared with point filtering, so each sample takes one input
                    // pixel's exact colour rather than a blend.
                    sum += D2D.SampleInputAtPosition(0, point);
                }
            }

            // Each of the q × q samples is weighted by step², which is 1/q², so the sum becomes
            // their average; quality 2 weights four samples by 0.25 each.
            return sum * (step * step);
        }
    }
}
