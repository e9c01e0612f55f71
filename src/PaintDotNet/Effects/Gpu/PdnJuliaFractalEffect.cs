/*
 * Renders a Julia set as a source image with no input. The Impl builds one pixel-shader transform,
 * and before each render OnPrepareForRender reads and clamps the properties, precomputes 1/height
 * and 1/zoom and hands them to JuliaFractalShader as constants. For each pixel the shader maps
 * Quality × Quality sub-pixel samples onto the complex plane and runs each through Julia to get a
 * smoothed escape count. It turns that count into a colour ramp, averages the samples in straight
 * alpha and premultiplies the mean.
 */
using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Renders a Julia set (z ← z² + c with c fixed) over an image of the given Size, as
/// PdnMandelbrotFractalEffect renders its set: the image's height spans -1..1 about its centre,
/// turned by Angle (degrees) and divided by the zoom (1 + 20 × Zoom); each pixel averages
/// Quality × Quality samples; the smoothed escape count, scaled by Factor, runs through a colour
/// ramp whose alpha rises with it. The output is premultiplied.
/// </summary>
public sealed partial class PdnJuliaFractalEffect
    : CustomEffect<PdnJuliaFractalEffect.Props>
{
    public PdnJuliaFractalEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        /// <summary>
        /// Each spec holds the default, minimum and maximum; OnPrepareForRender repeats the minimum
        /// of Size and Zoom and the ranges of Factor and Quality, so out-of-range values never
        /// reach the shader.
        /// </summary>
        private static readonly EffectPropertyValueSpec sizeSpec = new(new Vector2Float(1024, 1024), new Vector2Float(1, 1), new Vector2Float(float.MaxValue, float.MaxValue));

        private static readonly EffectPropertyValueSpec factorSpec = new(4.0f, 1.0f, 10.0f);

        private static readonly EffectPropertyValueSpec zoomSpec = new(1.0f, 0.0001f, float.MaxValue);

        /// <summary>
        /// No bounds, since the shader uses only the sine and cosine of the angle.
        /// </summary>
        private static readonly EffectPropertyValueSpec angleSpec = new(0.0f, null, null);

        /// <summary>
        /// Quality 8 means 64 samples per pixel, each iterating up to about 1024 / Factor times, so
        /// cost grows with the square of Quality.
        /// </summary>
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 8);

        protected internal override string GetDisplayName() => "Julia Fractal";
        protected internal override string GetCategory() => EffectCategories.Source;
        protected internal override string GetDescription() => "Renders a Julia set fractal.";

        public EffectPropertyAccessor<Vector2Float> Size => CreateVector2FloatPropertyAccessor(0, sizeSpec);

        public EffectPropertyAccessor<float> Factor => CreateFloatPropertyAccessor(1, factorSpec);

        public EffectPropertyAccessor<float> Zoom => CreateFloatPropertyAccessor(2, zoomSpec);

        public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(3, angleSpec);

        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(4, qualitySpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<JuliaFractalShader>? transform;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.Size.SetValue(new Vector2Float(1024, 1024));
            this.Properties.Factor.SetValue(4.0f);
            this.Properties.Zoom.SetValue(1.0f);
            this.Properties.Angle.SetValue(0.0f);
            this.Properties.Quality.SetValue(2);

            // The shader takes no inputs, so this one node is the whole graph and its output is
            // the effect's output.
            this.transform = new PixelShaderTransform<JuliaFractalShader>(this.EffectContext);
            this.TransformGraph.SetSingleTransformNode(this.transform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            Vector2Float size = this.Properties.Size.GetValue();
            float width = Math.Max(size.X, 1.0f);
            float height = Math.Max(size.Y, 1.0f);
            // Zoom maps to 1 + 20 × Zoom, so the default of 1 gives 21; the shader scales by 1.5 /
            // zoom, so the image's half-height then covers about 1.5 / 21 ≈ 0.071 units of the
            // plane.
            float zoom = 1.0f + (20.0f * Math.Max(this.Properties.Zoom.GetValue(), 0.0001f));

            // The reciprocals are computed once here so the shader multiplies rather than divides
            // for every sample; Angle goes in as radians.
            this.transform!.SetConstants(new JuliaFractalShader(
                new Float2(width, height),
                1.0f / height,
                1.0f / zoom,
                Math.Clamp(this.Properties.Factor.GetValue(), 1.0f, 10.0f),
                float.DegreesToRadians(this.Properties.Angle.GetValue()),
                Math.Clamp(this.Properties.Quality.GetValue(), 1, 8)));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(0)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct JuliaFractalShader
        : IPixelShader<JuliaFractalShader>
    {
        /// <summary>
        /// A squared magnitude past which an orbit counts as escaped; Julia's smoothing also
        /// divides by its logarithm.
        /// </summary>
        private const float Bailout = 10000.0f;

        /// <summary>
        /// The fixed c of the iteration; a different value gives a different Julia set.
        /// </summary>
        private static readonly Float2 c = new(-0.8f, 0.156f);

        /// <summary>
        /// Staggers the channels: with ramp r the result is (r−3, r−2, r−1, r) clamped to 0..1, so
        /// alpha fills first, then blue, green and red as the count grows.
        /// </summary>
        private static readonly Float4 rgbaOffsets = new(3f, 2f, 1f, 0f);

        private readonly Float2 size;
        private readonly float invH;
        private readonly float invZoom;
        private readonly float factor;
        private readonly float angleTheta;
        private readonly int quality;

        public JuliaFractalShader(Float2 size, float invH, float invZoom, float factor, float angleTheta, int quality)
        {
            this.size = size;
            this.invH = invH;
            this.invZoom = invZoom;
            this.factor = factor;
            this.angleTheta = angleTheta;
            this.quality = quality;
        }

        static IPixelShaderTransformImpl IPixelShader<JuliaFractalShader>.CreateTransform(in JuliaFractalShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float2 scenePos = D2D.GetScenePosition().XY;
            float cosT = Hlsl.Cos(this.angleTheta);
            float sinT = Hlsl.Sin(this.angleTheta);
            Float4 sum = 0;

            for (int sy = 0; sy < this.quality; ++sy)
            {
                for (int sx = 0; sx < this.quality; ++sx)
                {
                    // The scene position is the pixel centre, so subtracting 0.5 and adding (s +
                    // 0.5) / quality spreads the samples evenly inside the pixel; with Quality 2
                    // they sit ±0.25 from the centre.
                    Float2 sample = scenePos + (new Float2(sx + 0.5f, sy + 0.5f) / this.quality) - 0.5f;
                    // Centres the image and divides by its height: top and bottom rows get uv.Y
                    // near ±1 whatever the width, which keeps the aspect ratio.
                    Float2 uv = ((2.0f * sample) - this.size) * this.invH;
                    // Rotation by angleTheta, then scaling by 1.5 / zoom.
                    Float2 z = new Float2((uv.X * cosT) - (uv.Y * sinT), (uv.X * sinT) + (uv.Y * cosT)) * this.invZoom * 1.5f;

                    float m = Julia(z, this.factor);
                    // Example: Factor 4 and m = 100 give ramp (64 + 400) / 256 ≈ 1.81, so alpha is
                    // 1, blue 0.81, and green and red 0; an orbit escaping at once (m near 0)
                    // gives 0.25, a faint transparent black.
                    float ramp = (64 + (this.factor * m)) / 256;
                    sum += Hlsl.Saturate(ramp - rgbaOffsets);
                }
            }

            // Averages straight colours, then premultiplies once, so colour and alpha blend
            // together at anti-aliased edges.
            Float4 straight = sum / (this.quality * this.quality);
            return new Float4(straight.RGB * straight.A, straight.A);
        }

        /// <summary>
        /// The smoothed escape count of z under z ← z² + c, capped so that factor × count stays
        /// under 1024.
        /// </summary>
        private static float Julia(Float2 z, float factor)
        {
            int count = 0;
            float x = z.X;
            float y = z.Y;

            // Stops when the orbit escapes or once count × factor reaches 1024; with Factor 4, at
            // most 256 iterations run, and points that never escape return a value near that cap.
            while ((count * factor) < 1024 && ((x * x) + (y * y)) < Bailout)
            {
                float t = x;
                // t keeps the old x for the y update; these are the real and imaginary parts of z²
                // + c.
                x = (x * x) - (y * y) + c.X;
                y = (2 * t * y) + c.Y;
                ++count;
            }

            // Subtracting log(|z|²) / log(Bailout) makes the count continuous: an orbit just past
            // the bailout loses about 1, which removes banding between whole counts.
            return count - (Hlsl.Log((x * x) + (y * y)) / Hlsl.Log(Bailout));
        }
    }
}
