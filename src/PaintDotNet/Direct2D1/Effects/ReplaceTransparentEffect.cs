/*
 * Builds a Direct2D effect that keeps each input pixel where the mask pixel has positive alpha and
 * writes a constant color everywhere else. Props exposes the two inputs and the color property.
 * Impl installs one pixel-shader transform at initialization and copies the current color into
 * that shader's constants before each render.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class ReplaceTransparentEffect(IDeviceEffectFactory factory)
    : CustomEffect<ReplaceTransparentEffect.Props>(factory)
{
    /// <summary>
    /// These indices name the inputs in both Props and the shader attributes, so they must match
    /// the order read by D2D.GetInput.
    /// </summary>
    private const int InputIndex = 0;
    private const int MaskIndex = 1;
    private const int ValuePropertyIndex = 0;

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(InputIndex);

        public EffectInputAccessor Mask => CreateInputAccessor(MaskIndex);

        public EffectPropertyAccessor<ColorRgba128Float> Value => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(ValuePropertyIndex);
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<ReplaceTransparentShader>? shader;

        [D2DInputCount(2)]
        [D2DInputSimple(InputIndex)]
        [D2DInputDescription(InputIndex, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(MaskIndex)]
        [D2DInputDescription(MaskIndex, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct ReplaceTransparentShader : IPixelShader<ReplaceTransparentShader>
        {
            /// <summary>
            /// Replacement color, written into the shader's constants from the Value property.
            /// </summary>
            private readonly Float4 value;

            static IPixelShaderTransformImpl IPixelShader<ReplaceTransparentShader>.CreateTransform(in ReplaceTransparentShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                var input = D2D.GetInput(0);
                var mask = D2D.GetInput(1);
                // Mask alpha must be strictly positive to keep the input: an alpha of 0.01 passes
                // the input through, while 0 or any negative alpha yields the constant.
                return (mask.A > 0) ? input : this.value;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ReplaceTransparentShader>(effectImpl);
            }
        }

        public Impl()
            : base()
        {
        }

        protected override void OnInitialize()
        {
            // Until a caller sets Value, every channel is negative infinity, so pixels the mask
            // excludes get that value.
            Properties.Value.SetValue(new ColorRgba128Float(
                float.NegativeInfinity,
                float.NegativeInfinity,
                float.NegativeInfinity,
                float.NegativeInfinity));

            this.shader = new PixelShaderTransform<ReplaceTransparentShader>(EffectContext);
            // The shader is the entire transform graph, with no other nodes.
            TransformGraph.SetSingleTransformNode(this.shader);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var value = Properties.Value.GetValue();
            // The null-forgiving operator relies on OnInitialize having created the shader first.
            // BitCast copies the four floats in place, so the channel order is kept unchanged.
            this.shader!.SetConstants(new ReplaceTransparentShader(Unsafe.BitCast<ColorRgba128Float, Float4>(value)));
            base.OnPrepareForRender(changeType);
        }
    }
}
