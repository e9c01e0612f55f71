using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Multiplies the colour channels of a straight-alpha image by its alpha, giving premultiplied alpha. While Enabled is false the input passes through unchanged, so a graph can keep the node
/// and switch the conversion by the alpha mode it is given.
/// </summary>
public sealed partial class PremultiplyEffect2
    : CustomEffect<PremultiplyEffect2.Props>
{
    public PremultiplyEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public PremultiplyEffect2(IDeviceEffectFactory factory, IDeviceImage input, bool enabled = true)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.Enabled.SetValue(enabled);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected internal override string GetDisplayName() => "Premultiply 2";
        protected internal override string GetCategory() => EffectCategories.Transparency;
        protected internal override string GetDescription() => "Multiplies the colour channels of a straight-alpha image by its alpha, giving premultiplied alpha.";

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
        private PixelShaderTransform<PremultiplyShader>? transform;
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
            this.transform = new PixelShaderTransform<PremultiplyShader>(this.EffectContext);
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
        internal readonly partial struct PremultiplyShader
            : IPixelShader<PremultiplyShader>
        {
            static IPixelShaderTransformImpl IPixelShader<PremultiplyShader>.CreateTransform(in PremultiplyShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                // Straight to premultiplied: (r, g, b, a) becomes (r*a, g*a, b*a, a).
                return new Float4(input.RGB * input.A, input.A);
            }
        }
    }
}
