/*
 * Builds a GPU effect that sees the image through a grid of tiles, each bending the pixels beneath
 * it like curved glass. Props declares the six settings with their defaults and ranges. Impl wires
 * a two-node graph: a border node extends the input by the chosen edge mode, and a pixel shader
 * reads from it. Before each render, Impl clamps the settings, turns Angle into a cosine/sine pair
 * and hands everything to the shader as one constants struct. Shader averages q × q samples per
 * pixel, and each sample is moved by a displacement worked out in the turned tile frame.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Tile reflection: the image is cut into a grid of square tiles (turned by Angle, starting at
/// Offset), and each tile bends the image under it like a curved glass block.
/// </summary>
public sealed partial class PdnTileReflectionEffect
    : CustomEffect<PdnTileReflectionEffect.Props>
{
    public PdnTileReflectionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Each spec gives a default, then the minimum and maximum; OnPrepareForRender clamps to
        /// the same ranges again.
        /// </summary>
        private static readonly EffectPropertyValueSpec angleSpec = new(30f, -180f, 180f);
        private static readonly EffectPropertyValueSpec tileSizeSpec = new(40f, 1f, 1600f);
        private static readonly EffectPropertyValueSpec curvatureSpec = new(8f, -200f, 200f);
        private static readonly EffectPropertyValueSpec offsetSpec = new(new Vector2Float(0f, 0f));
        /// <summary>
        /// Quality is squared into the per-pixel sample count, so 5 costs 25 taps per pixel against
        /// 4 at the default of 2.
        /// </summary>
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);
        /// <summary>
        /// Mirror is the default, so samples pushed past the image edge take mirrored pixels rather
        /// than transparency.
        /// </summary>
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(PdnDistortionEdgeMode.Mirror);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Tile Reflection";

        protected internal override string GetCategory() => EffectCategories.Stylize;

        protected internal override string GetDescription() => "Shows the image through a grid of curved glass tiles.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Degrees, -180 to 180; OnPrepareForRender converts this to radians.
        /// </summary>
        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(0, angleSpec);

        public EffectPropertyAccessor<float> TileSize => CreateFloatPropertyAccessor(1, tileSizeSpec);

        public EffectPropertyAccessor<float> Curvature => CreateFloatPropertyAccessor(2, curvatureSpec);

        /// <summary>
        /// The origin of the tile grid, in scene coordinates.
        /// </summary>
        public EffectPropertyAccessor<Vector2Float> Offset => CreateVector2FloatPropertyAccessor(3, offsetSpec);

        /// <summary>
        /// Quality q takes q x q samples per pixel.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(4, qualitySpec);

        public EffectPropertyAccessor<PdnDistortionEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnDistortionEdgeMode>(5, edgeModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Both nodes are created in OnInitialize and released in Dispose; OnPrepareForRender
        /// dereferences them with !, so it relies on initialization having run first.
        /// </summary>
        private EffectTransform<BorderEffect2>? border;
        private EffectTransform<PixelShaderEffect<Shader>>? shader;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.border, disposing);
            DisposableUtil.Free(ref this.shader, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // These defaults repeat the values in the specs above, so a change to a default has to
            // be made in both places.
            this.Properties.Angle.SetValue(30f);
            this.Properties.TileSize.SetValue(40f);
            this.Properties.Curvature.SetValue(8f);
            this.Properties.Offset.SetValue(new Vector2Float(0f, 0f));
            this.Properties.Quality.SetValue(2);
            this.Properties.EdgeMode.SetValue(PdnDistortionEdgeMode.Mirror);

            this.border = this.TransformGraph.AddNode(new BorderEffect2(this.EffectContext), true);
            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);

            // The graph runs input → border → shader. Shader samples may land outside the input,
            // and the border node decides what they read there.
            this.TransformGraph.ConnectToEffectInput(0, this.border, 0);
            this.TransformGraph.ConnectNode(this.border, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Degrees to radians, so 30 becomes about 0.5236.
            float angle = this.Properties.Angle.GetValue() * (MathF.PI / 180f);
            float tileSize = Math.Clamp(this.Properties.TileSize.GetValue(), 1f, 1600f);
            float curvature = Math.Clamp(this.Properties.Curvature.GetValue(), -200f, 200f);
            Vector2Float offset = this.Properties.Offset.GetValue();
            int quality = Math.Clamp(this.Properties.Quality.GetValue(), 1, 5);

            // PdnDistortionEdgeMode has the values of BorderEdgeMode2.
            this.border!.Effect.Properties.EdgeMode.SetValue((BorderEdgeMode2)this.Properties.EdgeMode.GetValue());

            // The angle goes in only as (cos, sin); for 30° that is about (0.866, 0.5). Shader
            // uses that pair to rotate into the tile frame and back.
            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float2(offset.X, offset.Y),
                new float2(MathF.Cos(angle), MathF.Sin(angle)),
                tileSize,
                curvature,
                quality));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipLinear)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        /// <summary>
        /// Grid origin in scene pixels; every sample is measured from this point before rotation.
        /// </summary>
        private readonly float2 origin;
        private readonly float2 cosSin;
        private readonly float tileSize;
        private readonly float curvature;
        private readonly int quality;

        public Shader(float2 origin, float2 cosSin, float tileSize, float curvature, int quality)
        {
            this.origin = origin;
            this.cosSin = cosSin;
            this.tileSize = tileSize;
            this.curvature = curvature;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// The displacement, in tile coordinates, of a point whose place in its tile is
        /// <paramref name="inTile"/> (each axis -0.5 to 0.5 from the tile's middle): none at the
        /// middle, growing with the square of the distance to <paramref name="curvature"/> pixels
        /// at the tile's edges.
        /// </summary>
        internal static float2 GetDisplacement(float2 inTile, float curvature)
        {
            // inTile runs from -0.5 to 0.5, so twice runs from -1 to 1, and twice × |twice| keeps
            // the sign while squaring the size. With curvature 8: inTile 0.25 gives 0.5 × 0.5 × 8
            // = 2, the edge value 0.5 gives 8, and the middle gives 0. The result is added
            // directly to the turned pixel position.
            float2 twice = inTile * 2f;
            return twice * Hlsl.Abs(twice) * curvature;
        }

        public float4 Execute()
        {
            // The scene position is a pixel's centre, so subtracting 0.5 moves to its top-left
            // corner, where the sub-sample grid starts.
            float2 position = D2D.GetScenePosition().XY - new float2(0.5f, 0.5f);
            float4 sum = float4.Zero;
            // Cell size of the sub-sample grid inside one pixel.
            float step = 1f / quality;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    // Sub-samples sit at cell centres: with quality 2 the offsets are 0.25 and
                    // 0.75 from the corner.
                    float2 sample = position + (new float2(x + 0.5f, y + 0.5f) * step);
                    float2 d = sample - this.origin;

                    // Into the turned tile grid, displace there, and back.
                    float2 turned = new(d.X * this.cosSin.X + d.Y * this.cosSin.Y, -d.X * this.cosSin.Y + d.Y * this.cosSin.X);
                    // Frac of the position in tile units, shifted by 0.5, gives the place within
                    // the tile measured from its middle. For a turned x of 50 with tileSize 40:
                    // frac(1.25) = 0.25, so inTile.x is -0.25.
                    float2 inTile = Hlsl.Frac(turned / this.tileSize) - new float2(0.5f, 0.5f);
                    float2 moved = turned + GetDisplacement(inTile, this.curvature);
                    // This rotates by +angle, undoing the rotation by -angle done two lines above,
                    // then adds back the origin. The result is the scene position to read.
                    float2 source = this.origin + new float2(moved.X * this.cosSin.X - moved.Y * this.cosSin.Y, moved.X * this.cosSin.Y + moved.Y * this.cosSin.X);

                    sum += D2D.SampleInputAtPosition(0, source);
                }
            }

            // Multiplying by step² divides by q², giving the plain mean of all sub-samples.
            return sum * (step * step);
        }
    }
}
