using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Divides the colour channels of a premultiplied image by its alpha, giving straight alpha. While Enabled is false the input passes through unchanged, so a graph can keep the node
/// and switch the conversion by the alpha mode it is given.
/// </summary>
public sealed partial class UnPremultiplyEffect2
    : CustomEffect<UnPremultiplyEffect2.Props>
{
    public UnPremultiplyEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public UnPremultiplyEffect2(IDeviceEffectFactory factory, IDeviceImage input, bool enabled = true)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.Enabled.SetValue(enabled);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected internal override string GetDisplayName() => "Unpremultiply 2";
        protected internal override string GetCategory() => EffectCategories.Transparency;
        protected internal override string GetDescription() => "Divides the colour channels of a premultiplied image by its alpha, giving straight alpha.";

        private static readonly EffectPropertyValueSpec enabledSpec = new(true);

        public EffectInputAccessor Input => CreateInputAccessor(0);
        public EffectPropertyAccessor<bool> Enabled => CreateBooleanPropertyAccessor(0, enabledSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    internal sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<UnPremultiplyShader>? transform;
        private bool? graphIsEnabled;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.Enabled.SetValue(true);
            this.transform = new PixelShaderTransform<UnPremultiplyShader>(this.EffectContext);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // The graph is rebuilt only when Enabled changed since the last render.
            bool enabled = this.Properties.Enabled.GetValue();
            if (this.graphIsEnabled != enabled)
            {
                if (enabled)
                {
                    this.TransformGraph.SetSingleTransformNode(this.transform!);
                }
                else
                {
                    this.TransformGraph.SetPassthroughGraph(0);
                }

                this.graphIsEnabled = enabled;
            }

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct UnPremultiplyShader
            : IPixelShader<UnPremultiplyShader>
        {
            static IPixelShaderTransformImpl IPixelShader<UnPremultiplyShader>.CreateTransform(in UnPremultiplyShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                // Premultiplied to straight: (r, g, b, a) becomes (r/a, g/a, b/a, a); a pixel with alpha 0 becomes transparent black.
                return input.A == 0 ? new Float4(0, 0, 0, 0) : new Float4(input.RGB / input.A, input.A);
            }
        }
    }
}
