/*
 * Converts a rendered image into an output color space and white level, optionally clamping it
 * first, as a Direct2D custom effect. Props exposes five settings: input color space, input white
 * level, clamp flag, output color space and target format. Its IsPassthrough method decides
 * whether any conversion is needed. Before each render, Impl either wires its single input
 * straight to the output or chains a clamp node into a white-level adjustment node whose output
 * white level is fixed at 80.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;

namespace PaintDotNet.Controls;

internal sealed class AdvancedColorOutputEffect : CustomEffect<AdvancedColorOutputEffect.Props>
{
    /// <summary>
    /// Output white level given to the adjustment node in OnInitialize, and also the default input
    /// white level, so a freshly initialized effect is a passthrough.
    /// </summary>
    private const float OutputWhiteLevel = 80f;

    public AdvancedColorOutputEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Reports whether the target format clamps values by itself. R10G10B10A2_UNorm explicitly
    /// returns false, any other format whose numeric representation is an integer kind returns
    /// true, and float, Unknown or unrecognized formats (null representation) return false.
    /// </summary>
    private static bool DoesTargetFormatClamp(DxgiFormat targetFormat)
    {
        if (targetFormat == DxgiFormat.R10G10B10A2_UNorm)
        {
            return false;
        }

        PixelFormatNumericRepresentation? numericRepresentation = targetFormat.TryGetNumericRepresentation();
        return numericRepresentation == PixelFormatNumericRepresentation.UnsignedInteger
            || numericRepresentation == PixelFormatNumericRepresentation.SignedInteger;
    }

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<DeviceColorSpace> InputColorSpace => CreateEnumPropertyAccessor<DeviceColorSpace>(0);

        public EffectPropertyAccessor<float> InputWhiteLevel => CreateFloatPropertyAccessor(1);

        public EffectPropertyAccessor<bool> ClampInput => CreateBooleanPropertyAccessor(2);

        public EffectPropertyAccessor<DeviceColorSpace> OutputColorSpace => CreateEnumPropertyAccessor<DeviceColorSpace>(3);

        public EffectPropertyAccessor<DxgiFormat> TargetFormat => CreateEnumPropertyAccessor<DxgiFormat>(4);

        /// <summary>
        /// The effect can be skipped when color spaces and white levels already match and clamping
        /// is either off or would happen anyway in an integer target format. Example: sRGB to sRGB
        /// at 80 with clamping on is passthrough for a signed-integer target but not for a float
        /// target.
        /// </summary>
        public bool IsPassthrough()
        {
            DeviceColorSpace inputColorSpace = InputColorSpace.GetValue();
            float inputWhiteLevel = InputWhiteLevel.GetValue();
            bool clampInput = ClampInput.GetValue();
            DeviceColorSpace outputColorSpace = OutputColorSpace.GetValue();
            bool targetFormatClamps = DoesTargetFormatClamp(TargetFormat.GetValue());

            if (inputColorSpace != outputColorSpace)
            {
                return false;
            }

            // Exact float comparison, so any input white level other than exactly 80 forces the
            // conversion graph.
            if (inputWhiteLevel != OutputWhiteLevel)
            {
                return false;
            }

            if (clampInput)
            {
                return targetFormatClamps;
            }

            return true;
        }
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Graph nodes owned by this impl, created once in OnInitialize and released in Dispose.
        /// </summary>
        private EffectTransform<ClampEffect> clampInput;
        private EffectTransform<WhiteLevelAdjustmentEffect2> hdrWhiteLevelAdjust;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.clampInput, disposing);
            DisposableUtil.Free(ref this.hdrWhiteLevelAdjust, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Defaults describe a no-op conversion until callers set real values.
            this.Properties.InputColorSpace.SetValue(DeviceColorSpace.Custom);
            this.Properties.InputWhiteLevel.SetValue(OutputWhiteLevel);
            this.Properties.ClampInput.SetValue(false);
            this.Properties.OutputColorSpace.SetValue(DeviceColorSpace.Custom);
            this.Properties.TargetFormat.SetValue(DxgiFormat.Unknown);

            this.clampInput = new EffectTransform<ClampEffect>(new ClampEffect(this.EffectContext), true);
            this.hdrWhiteLevelAdjust = new EffectTransform<WhiteLevelAdjustmentEffect2>(new WhiteLevelAdjustmentEffect2(this.EffectContext), true);
            this.hdrWhiteLevelAdjust.Effect.Properties.OutputWhiteLevel.SetValue(OutputWhiteLevel);

            // Nodes are added once here, and OnPrepareForRender only rewires them.
            this.TransformGraph.AddNode(this.clampInput);
            this.TransformGraph.AddNode(this.hdrWhiteLevelAdjust);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Re-evaluated on every prepare, so property changes switch between the passthrough
            // graph and the two-node chain.
            if (this.Properties.IsPassthrough())
            {
                this.TransformGraph.SetPassthroughGraph(0);
            }
            else
            {
                DeviceColorSpace inputColorSpace = this.Properties.InputColorSpace.GetValue();
                float inputWhiteLevel = this.Properties.InputWhiteLevel.GetValue();
                bool clampInput = this.Properties.ClampInput.GetValue();
                DeviceColorSpace outputColorSpace = this.Properties.OutputColorSpace.GetValue();

                // The clamp node stays in the chain even when clamping is off, and its Enabled
                // property carries the flag.
                this.clampInput.Effect.Properties.Enabled.SetValue(clampInput);
                this.hdrWhiteLevelAdjust.Effect.Properties.InputColorSpace.SetValue(inputColorSpace);
                this.hdrWhiteLevelAdjust.Effect.Properties.InputWhiteLevel.SetValue(inputWhiteLevel);
                this.hdrWhiteLevelAdjust.Effect.Properties.OutputColorSpace.SetValue(outputColorSpace);

                // Input 0 feeds the clamp node, which feeds the white-level node, which is the
                // effect's output.
                this.TransformGraph.ConnectToEffectInput(0, this.clampInput, 0);
                this.TransformGraph.ConnectNode(this.clampInput, this.hdrWhiteLevelAdjust, 0);
                this.TransformGraph.SetOutputNode(this.hdrWhiteLevelAdjust);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
