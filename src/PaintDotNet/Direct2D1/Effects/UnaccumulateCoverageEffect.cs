/*
 * Turns per-pixel sums of color back into averages by dividing them by matching per-pixel coverage
 * sums. Color sums come in at input 0 and coverage sums at input 1, and a single pixel shader node
 * set up at initialization combines them.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class UnaccumulateCoverageEffect
    : CustomEffect<UnaccumulateCoverageEffect.Props>
{
    public UnaccumulateCoverageEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public UnaccumulateCoverageEffect(
        IDeviceEffectFactory factory,
        IDeviceImage inputSums,
        IDeviceImage coverageSums)
        : this(factory)
    {
        this.Properties.InputSums.Set(inputSums, true);
        this.Properties.CoverageSums.Set(coverageSums, true);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor InputSums => CreateInputAccessor(0);

        public EffectInputAccessor CoverageSums => CreateInputAccessor(1);
    }

    internal sealed class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<UnaccumulateShader>? unaccumulateTransform;

        protected override void OnInitialize()
        {
            this.unaccumulateTransform = new PixelShaderTransform<UnaccumulateShader>(EffectContext);

            // A single node feeds both inputs straight into the shader, with no intermediate
            // steps.
            this.TransformGraph.SetSingleTransformNode(this.unaccumulateTransform);

            base.OnInitialize();
        }

        [D2DInputCount(2)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct UnaccumulateShader
            : IPixelShader<UnaccumulateShader>
        {
            static IPixelShaderTransformImpl IPixelShader<UnaccumulateShader>.CreateTransform(in UnaccumulateShader thisIsNull)
            {
                return PixelShaderTransforms.CreateDefault(in thisIsNull);
            }

            public Float4 Execute()
            {
                Float4 color = D2D.GetInput(0);
                Float4 coverage = D2D.GetInput(1);
                // Division is per channel, and the divisor is never below 1. Sums (2,4,6,8) over
                // coverage 4 give (0.5,1,1.5,2), while coverage 0.25 or 0 leaves the sums
                // unchanged.
                return color / Hlsl.Max(1, coverage);
            }
        }
    }
}
