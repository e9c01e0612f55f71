using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Brings the positions a sample map holds into BorderBounds (the bounds of the image it will
/// sample), as EdgeMode says: Clamp holds them at the nearest edge, Wrap repeats the image, Mirror
/// reflects it at each edge, and Transparent leaves them where they are (the image sampled is
/// transparent outside its bounds). The map's other two channels pass through.
/// </summary>
internal sealed partial class SampleMapBorderEffect
    : CustomEffect<SampleMapBorderEffect.Props>
{
    public SampleMapBorderEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec edgeModeSpec = new(SampleMapEdgeMode.Transparent);
        private static readonly EffectPropertyValueSpec borderBoundsSpec = new(new Vector4Float(0, 0, 0, 0));

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Sample Map Border";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetDescription() => "Applies an edge mode to the positions of a sample map.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<SampleMapEdgeMode> EdgeMode => CreateEnumPropertyAccessor<SampleMapEdgeMode>(0, edgeModeSpec);

        public EffectPropertyAccessor<RectFloat> BorderBounds => CreateRectFloatAsVector4FloatPropertyAccessor(1, borderBoundsSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private EffectTransform<PixelShaderEffect<Shader>>? shader;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.shader, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.EdgeMode.SetValue(SampleMapEdgeMode.Transparent);
            this.Properties.BorderBounds.SetValue(RectFloat.Zero);

            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.TransformGraph.ConnectToEffectInput(0, this.shader, 0);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            RectFloat bounds = this.Properties.BorderBounds.GetValue();

            this.shader!.Effect.Properties.Constants.SetValue(new Shader(
                new float4(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom),
                (int)this.Properties.EdgeMode.GetValue()));

            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        // SampleMapEdgeMode's values, as the shader compiler takes constants.
        private const int edgeModeClamp = 0;
        private const int edgeModeWrap = 1;
        private const int edgeModeTransparent = 3;

        private readonly float4 bounds;
        private readonly int edgeMode;

        public Shader(float4 bounds, int edgeMode)
        {
            this.bounds = bounds;
            this.edgeMode = edgeMode;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            float4 sample = D2D.GetInput(0);
            return new float4(
                ApplyEdgeMode(sample.X, this.bounds.X, this.bounds.Z, this.edgeMode),
                ApplyEdgeMode(sample.Y, this.bounds.Y, this.bounds.W, this.edgeMode),
                sample.Z,
                sample.W);
        }

        /// <summary>
        /// One coordinate brought into [min, max] by the edge mode (SampleMapEdgeMode's value).
        /// With Wrap, max + 1 lands on min + 1; with Mirror, max + 1 lands on max - 1. An
        /// empty span leaves the coordinate as it is.
        /// </summary>
        internal static float ApplyEdgeMode(float value, float min, float max, int edgeMode)
        {
            float size = max - min;

            if (size <= 0 || edgeMode == edgeModeTransparent)
            {
                return value;
            }
            else if (edgeMode == edgeModeClamp)
            {
                return Hlsl.Clamp(value, min, max);
            }
            else if (edgeMode == edgeModeWrap)
            {
                float offset = value - min;
                return min + (offset - (size * Hlsl.Floor(offset / size)));
            }
            else
            {
                // Mirror: the image and its reflection repeat with a period of twice the size.
                float period = size * 2;
                float offset = value - min;
                offset -= period * Hlsl.Floor(offset / period);
                return min + (offset > size ? period - offset : offset);
            }
        }
    }
}
