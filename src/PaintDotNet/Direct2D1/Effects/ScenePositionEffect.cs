using System;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An image without input whose every pixel holds its own scene position: the centre of pixel
/// (x, y) holds (x + 0.5, y + 0.5). Format says what goes into the other two channels. It covers
/// the whole (logically infinite) plane, and its buffer is 32-bit float, so positions are kept
/// whole; sample maps are computed from it.
/// </summary>
public sealed partial class ScenePositionEffect
    : CustomEffect<ScenePositionEffect.Props>
{
    public ScenePositionEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public ScenePositionEffect(IDeviceEffectFactory factory, ScenePositionFormat format)
        : this(factory)
    {
        this.Properties.Format.SetValue(format);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        private static readonly EffectPropertyValueSpec formatSpec = new(ScenePositionFormat.XY01);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Scene Position";

        protected internal override string GetCategory() => EffectCategories.Source;

        protected internal override string GetDescription() => "Renders each pixel's own scene position as its (X,Y) value.";

        public EffectPropertyAccessor<ScenePositionFormat> Format => CreateEnumPropertyAccessor<ScenePositionFormat>(0, formatSpec);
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
            this.Properties.Format.SetValue(ScenePositionFormat.XY01);

            this.shader = this.TransformGraph.AddNode(new PixelShaderEffect<Shader>(this.EffectContext), true);
            this.TransformGraph.SetOutputNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            this.shader!.Effect.Properties.Constants.SetValue(new Shader((int)this.Properties.Format.GetValue()));
            base.OnPrepareForRender(changeType);
        }
    }

    [D2DInputCount(0)]
    [D2DRequiresScenePosition]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Shader
        : IPixelShader<Shader>
    {
        // ScenePositionFormat's values, as the shader compiler takes constants.
        private const int formatXY01 = 0;
        private const int formatXY00 = 2;

        private readonly int format;

        public Shader(int format)
        {
            this.format = format;
        }

        static IPixelShaderTransformImpl IPixelShader<Shader>.CreateTransform(in Shader shader)
        {
            return PixelShaderTransforms.CreateOutputOnly(in shader);
        }

        public float4 Execute()
        {
            return Format(D2D.GetScenePosition(), this.format);
        }

        /// <summary>
        /// The pixel's value from its scene position: XY01 gives (x, y, 0, 1), XY00 gives
        /// (x, y, 0, 0), and Raw gives the scene position as Direct2D hands it over.
        /// </summary>
        internal static float4 Format(float4 scenePosition, int format)
        {
            if (format == formatXY01)
            {
                return new float4(scenePosition.XY, 0, 1);
            }
            else if (format == formatXY00)
            {
                return new float4(scenePosition.XY, 0, 0);
            }
            else
            {
                return scenePosition;
            }
        }
    }
}
