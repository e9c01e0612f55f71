/*
 * Registers a one-input clamp as a custom Direct2D effect whose properties choose the alpha mode
 * and whether the clamp runs at all. Impl owns a single pixel-shader transform. On every prepare,
 * Impl writes the alpha mode into the shader's constants. It then either installs that transform
 * or swaps in a passthrough of input 0.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Clamps every channel of its input to the 0..1 range, so that values outside it (from
/// high-precision intermediate buffers) do not reach the output. With premultiplied alpha the
/// colour channels are clamped to 0..alpha instead, which keeps the pixel a valid premultiplied
/// colour.
/// </summary>
public sealed partial class ClampEffect
    : CustomEffect<ClampEffect.Props>
{
    public ClampEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Sets the input and the alpha mode; Enabled keeps its default of true.
    /// </summary>
    public ClampEffect(IDeviceEffectFactory factory, IDeviceImage input, ClampAlphaMode alphaMode = ClampAlphaMode.Premultiplied)
        : this(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.AlphaMode.SetValue(alphaMode);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected internal override string GetDisplayName() => "Clamp";
        protected internal override string GetCategory() => EffectCategories.Color;
        protected internal override string GetDescription() => "Clamps the channels of an image to the range 0 to 1.";

        private static readonly EffectPropertyValueSpec alphaModeSpec = new(ClampAlphaMode.Premultiplied);

        public EffectInputAccessor Input => CreateInputAccessor(0);
        public EffectPropertyAccessor<ClampAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ClampAlphaMode>(0, alphaModeSpec);

        /// <summary>
        /// When false the effect passes its input through unchanged (the node stays in its graph).
        /// </summary>
        public EffectPropertyAccessor<bool> Enabled => CreateBooleanPropertyAccessor(1, enabledSpec);
        private static readonly EffectPropertyValueSpec enabledSpec = new(true);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    internal sealed partial class Impl
        : CustomEffectImpl<Props>
    {
        private PixelShaderTransform<ClampShader>? clampTransform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.clampTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            this.Properties.AlphaMode.SetValue(ClampAlphaMode.Premultiplied);
            this.Properties.Enabled.SetValue(true);

            this.clampTransform = new PixelShaderTransform<ClampShader>(this.EffectContext);
            // This gives the graph its first node; OnPrepareForRender may later swap it for a
            // passthrough and back.
            this.TransformGraph.SetSingleTransformNode(this.clampTransform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            bool premultiplied = this.Properties.AlphaMode.GetValue() == ClampAlphaMode.Premultiplied;
            // The alpha mode reaches the shader as a 1/0 int, rewritten on every prepare.
            this.clampTransform!.SetConstants(new ClampShader(premultiplied ? 1 : 0));

            // The clamp node is installed again on every enabled prepare, because a disabled
            // prepare replaced the graph with a passthrough, and turning Enabled back on must
            // restore it.
            if (this.Properties.Enabled.GetValue())
            {
                this.TransformGraph.SetSingleTransformNode(this.clampTransform);
            }
            else
            {
                this.TransformGraph.SetPassthroughGraph(0);
            }
            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct ClampShader(int premultiplied)
            : IPixelShader<ClampShader>
        {
            /// <summary>
            /// Stored as an int flag taken from the primary-constructor parameter; nonzero means
            /// premultiplied.
            /// </summary>
            private readonly int premultiplied = premultiplied;

            static IPixelShaderTransformImpl IPixelShader<ClampShader>.CreateTransform(in ClampShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                return Clamp(D2D.GetInput(0), this.premultiplied != 0);
            }

            /// <summary>
            /// Straight: each channel to 0..1. Premultiplied: alpha to 0..1, then each colour
            /// channel to 0..alpha.
            /// </summary>
            internal static Float4 Clamp(Float4 color, bool premultiplied)
            {
                // Example, premultiplied (0.9, 0.2, 1.3, 0.5): Saturate gives (0.9, 0.2, 1, 0.5),
                // and clamping to 0..alpha then gives (0.5, 0.2, 0.5, 0.5).
                Float4 clamped = Hlsl.Saturate(color);

                if (premultiplied)
                {
                    // The upper bound's W is 1, so alpha, already saturated, passes through
                    // unchanged.
                    clamped = Hlsl.Clamp(clamped, new Float4(0, 0, 0, 0), new Float4(clamped.W, clamped.W, clamped.W, 1));
                }

                return clamped;
            }
        }
    }
}
