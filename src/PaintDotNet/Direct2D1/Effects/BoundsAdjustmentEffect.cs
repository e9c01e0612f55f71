using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// This effect adjusts the bounds to be a specific rectangle. Can be used to crop or extend the output region.
/// </summary>
internal sealed class BoundsAdjustmentEffect
    : CustomEffect<BoundsAdjustmentEffect.Props>
{
    /// <summary>
    /// Represents the properties of the <see cref="BoundsAdjustmentEffect"/> class.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The rectangle is stored as a raw blob at property index 0. It has no value spec and
        /// therefore no range check.
        /// </summary>
        public EffectPropertyAccessor<RectInt32> OutputRect => CreateValueAsBlobPropertyAccessor<RectInt32>(0);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Created in OnInitialize and freed in Dispose.
        /// </summary>
        private IBoundsAdjustmentTransform? transform;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Starts with an empty rectangle. The real one is applied at each OnPrepareForRender.
            transform = EffectContext.CreateBoundsAdjustmentTransform(RectInt32.Zero);
            TransformGraph.SetSingleTransformNode(transform);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var rect = Properties.OutputRect.GetValue();
            // Relies on OnInitialize having created the transform before any render preparation.
            transform!.OutputRect = rect;
            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsAdjustmentEffect"/> class.
    /// </summary>
    /// <param name="factory">The device effect factory.</param>
    public BoundsAdjustmentEffect(Direct2D1.IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsAdjustmentEffect"/> class.
    /// </summary>
    /// <param name="factory">The device effect factory.</param>
    /// <param name="input">The input image.</param>
    /// <param name="outputRect">The output rectangle.</param>
    public BoundsAdjustmentEffect(Direct2D1.IDeviceEffectFactory factory, Direct2D1.IDeviceImage input, RectInt32 outputRect)
        : base(factory)
    {
        Properties.Input.Set(input, true);
        Properties.OutputRect.SetValue(outputRect);
    }
}
