using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Rotate / zoom: the image is a plane that is tilted away from the viewer (Roll: X the turn in the
/// picture's plane, Y the direction of the tilt's axis, Z the tilt, all in degrees), seen in
/// perspective, then zoomed and panned. Offset is relative to the image's size: 1 moves its centre
/// by half its width (or height). The input's bounds are learnt in the rectangle mapping, so the
/// output covers the input's bounds and the edge modes repeat the input itself.
/// </summary>
public sealed partial class PdnRotateZoomEffect
    : CustomEffect<PdnRotateZoomEffect.Props>
{
    public PdnRotateZoomEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec offsetSpec = new(new Vector2Float(0f, 0f));
        private static readonly EffectPropertyValueSpec zoomSpec = new(1f, 0.06f, 16f);
        private static readonly EffectPropertyValueSpec qualitySpec = new(2, 1, 5);
        private static readonly EffectPropertyValueSpec samplingModeSpec = new(PdnDistortionSamplingMode.Linear);
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(PdnDistortionEdgeMode.Transparent);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Rotate / Zoom";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetDescription() => "Turns, tilts, zooms and pans the image.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Vector3Float> Roll => CreateValueAsBlobPropertyAccessor<Vector3Float>(0);

        public EffectPropertyAccessor<Vector2Float> Offset => CreateVector2FloatPropertyAccessor(1, offsetSpec);

        public EffectPropertyAccessor<float> Zoom => CreateFloatPropertyAccessor(2, zoomSpec);

        /// <summary>
        /// Quality q takes q x q samples per pixel.
        /// </summary>
        public EffectPropertyAccessor<int> Quality => CreateInt32PropertyAccessor(3, qualitySpec);

        public EffectPropertyAccessor<PdnDistortionSamplingMode> SamplingMode => CreateEnumPropertyAccessor<PdnDistortionSamplingMode>(4, samplingModeSpec);

        public EffectPropertyAccessor<PdnDistortionEdgeMode> EdgeMode => CreateEnumPropertyAccessor<PdnDistortionEdgeMode>(5, edgeModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private RotateZoomTransform? transform;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.Roll.SetValue(default);
            this.Properties.Offset.SetValue(new Vector2Float(0f, 0f));
            this.Properties.Zoom.SetValue(1f);
            this.Properties.Quality.SetValue(2);
            this.Properties.SamplingMode.SetValue(PdnDistortionSamplingMode.Linear);
            this.Properties.EdgeMode.SetValue(PdnDistortionEdgeMode.Transparent);

            this.transform = new RotateZoomTransform(this.EffectContext);
            this.TransformGraph.SetSingleTransformNode(this.transform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            Vector3Float roll = this.Properties.Roll.GetValue();
            float turn = roll.X * (MathF.PI / 180f);
            float axis = roll.Y * (MathF.PI / 180f);
            float tilt = Math.Clamp(roll.Z, 0f, 90f) * (MathF.PI / 180f);

            this.transform!.SetSettings(new Settings(
                new float2(MathF.Cos(turn), MathF.Sin(turn)),
                new float2(MathF.Cos(axis), MathF.Sin(axis)),
                new float2(MathF.Cos(tilt), MathF.Sin(tilt)),
                this.Properties.Offset.GetValue(),
                Math.Clamp(this.Properties.Zoom.GetValue(), 0.06f, 16f),
                Math.Clamp(this.Properties.Quality.GetValue(), 1, 5),
                this.Properties.SamplingMode.GetValue(),
                this.Properties.EdgeMode.GetValue()));

            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// The effect's settings as the shader takes them (the angles as cosine and sine).
    /// </summary>
    private readonly record struct Settings(
        float2 TurnCosSin,
        float2 AxisCosSin,
        float2 TiltCosSin,
        Vector2Float Offset,
        float Zoom,
        int Quality,
        PdnDistortionSamplingMode SamplingMode,
        PdnDistortionEdgeMode EdgeMode);

    /// <summary>
    /// Every output pixel may read any input pixel: the output and the input rectangle are the
    /// input's bounds, which the shader learns here (Direct2D maps the rectangles before it draws).
    /// </summary>
    private sealed class RotateZoomTransform
        : PixelShaderTransformBase<Shader>
    {
        private Settings settings;
        private RectInt32 inputBounds;

        public RotateZoomTransform(IDeviceEffectContext effectContext)
            : base(effectContext)
        {
        }

        public void SetSettings(in Settings settings)
        {
            this.settings = settings;
            UpdateConstants();
        }

        private void UpdateConstants()
        {
            RectInt32 b = this.inputBounds;
            float width = Math.Max(b.Width, 1);
            float height = Math.Max(b.Height, 1);
            Settings s = this.settings;

            SetConstants(new Shader(
                new float4(b.Left, b.Top, b.Left + b.Width, b.Top + b.Height),
                new float2(b.Left + (width * 0.5f) + (s.Offset.X * width * 0.5f), b.Top + (height * 0.5f) + (s.Offset.Y * height * 0.5f)),
                new float2(b.Left + (width * 0.5f), b.Top + (height * 0.5f)),
                s.TurnCosSin,
                s.AxisCosSin,
                s.TiltCosSin,
                // The eye stands twice the image's larger side away from the plane.
                2f * Math.Max(width, height),
                s.Zoom,
                s.Quality,
                s.SamplingMode == PdnDistortionSamplingMode.Point ? 1 : 0,
                (int)s.EdgeMode));
        }

        protected override void OnMapInputRectsToOutputRect(ReadOnlySpan<RectInt32> inputRects, ReadOnlySpan<RectInt32> inputOpaqueSubRects, out RectInt32 outputRect, out RectInt32 outputOpaqueSubRect)
        {
            RectInt32 bounds = inputRects[0];
            if (bounds != this.inputBounds)
            {
                this.inputBounds = bounds;
                UpdateConstants();
            }

            outputRect = bounds;
            outputOpaqueSubRect = RectInt32.Zero;
        }

        protected override void OnMapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            inputRects[0] = this.inputBounds;
        }

        protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            invalidOutputRect = this.inputBounds;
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
        private readonly float4 bounds;
        private readonly float2 target;
        private readonly float2 center;
        private readonly float2 turnCosSin;
        private readonly float2 axisCosSin;
        private readonly float2 tiltCosSin;
        private readonly float eyeDistance;
        private readonly float zoom;
        private readonly int quality;
        private readonly int pointSampling;
        private readonly int edgeMode;

        public Shader(float4 bounds, float2 target, float2 center, float2 turnCosSin, float2 axisCosSin, float2 tiltCosSin, float eyeDistance, float zoom, int quality, int pointSampling, int edgeMode)
        {
            this.bounds = bounds;
            this.target = target;
            this.center = center;
            this.turnCosSin = turnCosSin;
            this.axisCosSin = axisCosSin;
            this.tiltCosSin = tiltCosSin;
            this.eyeDistance = eyeDistance;
            this.zoom = zoom;
            this.quality = quality;
            this.pointSampling = pointSampling;
            this.edgeMode = edgeMode;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// One coordinate brought into the pixels' centres from low + 0.5 to high - 0.5 by the edge
        /// mode (0 clamp, 1 wrap, 2 mirror); 3, transparent, leaves it as it is.
        /// </summary>
        internal static float FoldCoordinate(float x, float low, float high, int edgeMode)
        {
            if (edgeMode == 3)
            {
                return x;
            }

            float size = high - low;
            float folded = x;
            if (edgeMode == 1)
            {
                folded = low + (Hlsl.Frac((x - low) / size) * size);
            }
            else if (edgeMode == 2)
            {
                float t = Hlsl.Frac((x - low) / (2f * size)) * 2f * size;
                folded = low + (t < size ? t : (2f * size) - t);
            }

            return Hlsl.Min(Hlsl.Max(folded, low + 0.5f), high - 0.5f);
        }

        /// <summary>
        /// The point of the untransformed image seen at <paramref name="position"/>, relative to the
        /// image's centre; its third component is 0 where no point of the plane is seen there
        /// (beyond the tilted plane's horizon), else 1.
        /// </summary>
        internal static float3 GetSourceOffset(float2 fromTarget, float2 turnCosSin, float2 axisCosSin, float2 tiltCosSin, float eyeDistance, float zoom)
        {
            // Undo the zoom and the turn.
            float2 q = fromTarget / zoom;
            float2 unturned = new(q.X * turnCosSin.X + q.Y * turnCosSin.Y, -q.X * turnCosSin.Y + q.Y * turnCosSin.X);

            // Along the tilt's axis (a) and across it (b); the plane turns about the axis, so b
            // leans by the tilt and is seen in perspective from the eye.
            float qa = unturned.X * axisCosSin.X + unturned.Y * axisCosSin.Y;
            float qb = -unturned.X * axisCosSin.Y + unturned.Y * axisCosSin.X;
            float denominator = eyeDistance * tiltCosSin.X + qb * tiltCosSin.Y;
            if (denominator <= 0.0001f)
            {
                return new float3(0f, 0f, 0f);
            }

            float b = qb * eyeDistance / denominator;
            float a = qa * (eyeDistance - b * tiltCosSin.Y) / eyeDistance;
            return new float3(a * axisCosSin.X - b * axisCosSin.Y, a * axisCosSin.Y + b * axisCosSin.X, 1f);
        }

        public float4 Execute()
        {
            float2 position = D2D.GetScenePosition().XY - new float2(0.5f, 0.5f);
            float4 sum = float4.Zero;
            float step = 1f / quality;

            for (int y = 0; y < this.quality; ++y)
            {
                for (int x = 0; x < this.quality; ++x)
                {
                    float2 sample = position + (new float2(x + 0.5f, y + 0.5f) * step);
                    float3 offset = GetSourceOffset(sample - this.target, this.turnCosSin, this.axisCosSin, this.tiltCosSin, this.eyeDistance, this.zoom);
                    if (offset.Z == 0f)
                    {
                        continue;
                    }

                    float2 source = this.center + offset.XY;
                    source = new float2(
                        FoldCoordinate(source.X, this.bounds.X, this.bounds.Z, this.edgeMode),
                        FoldCoordinate(source.Y, this.bounds.Y, this.bounds.W, this.edgeMode));

                    if (source.X < this.bounds.X || source.Y < this.bounds.Y || source.X >= this.bounds.Z || source.Y >= this.bounds.W)
                    {
                        continue;
                    }

                    if (this.pointSampling != 0)
                    {
                        source = new float2(Hlsl.Floor(source.X) + 0.5f, Hlsl.Floor(source.Y) + 0.5f);
                    }

                    sum += D2D.SampleInputAtPosition(0, source);
                }
            }

            return sum * (step * step);
        }
    }
}
