using PaintDotNet.Direct2D1;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Replaces the colour of each pixel by its intensity (the weights 0.299, 0.587 and 0.114 of
    /// the colour types' Intensity), keeping alpha. Supports straight alpha format.
    /// </summary>
    public sealed class GrayscaleEffect2
        : CustomEffect<GrayscaleEffect2.Props>
    {
        public GrayscaleEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public GrayscaleEffect2(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            GrayscaleAlphaMode2 alphaMode)
            : this(factory)
        {
            this.Properties.Input.Set(input, true);
            this.Properties.AlphaMode.SetValue(in alphaMode);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected internal override string GetDisplayName() => "Grayscale 2";
            protected internal override string GetCategory() => EffectCategories.Color;
            protected internal override string GetDescription() => "Converts an image to grayscale. Supports straight alpha format.";

            private static readonly EffectPropertyValueSpec alphaModeSpec = new(
                GrayscaleAlphaMode2.Premultiplied,
                null,
                null
                );

            public EffectInputAccessor Input => CreateInputAccessor(0);
            public EffectPropertyAccessor<GrayscaleAlphaMode2> AlphaMode => CreateEnumPropertyAccessor<GrayscaleAlphaMode2>(0, alphaModeSpec);
        }

        internal sealed class Impl
            : CustomEffectImpl<Props>
        {
            private PixelShaderTransform<GrayscaleShader>? grayscaleTransform = null;

            public Impl()
            {
            }

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.grayscaleTransform, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Premultiplied is the default, matching alphaModeSpec.
                this.Properties.AlphaMode.SetValue(GrayscaleAlphaMode2.Premultiplied);

                // The intensity is a weighted sum of R, G and B, so it commutes with
                // premultiplication: the one shader serves both alpha modes and the graph needs
                // no alpha conversion around it.
                this.grayscaleTransform = new PixelShaderTransform<GrayscaleShader>(EffectContext);
                this.TransformGraph.SetSingleTransformNode(this.grayscaleTransform);

                base.OnInitialize();
            }

            [D2DInputCount(1)]
            [D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct GrayscaleShader
                : IPixelShader<GrayscaleShader>
            {
                static IPixelShaderTransformImpl IPixelShader<GrayscaleShader>.CreateTransform(in GrayscaleShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                public Float4 Execute()
                {
                    Float4 input = D2D.GetInput(0);
                    // Pure red gives 0.299 in every colour channel; white stays white.
                    float intensity = Hlsl.Dot(input.RGB, new Float3(0.299f, 0.587f, 0.114f));
                    return new Float4(intensity, intensity, intensity, input.A);
                }
            }
        }
    }
}
