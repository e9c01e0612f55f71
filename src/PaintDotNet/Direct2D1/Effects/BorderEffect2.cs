using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An updated version of the buildin Border effect, where the Alpha (Transparent) Edge Mode is default.
/// </summary>
public sealed class BorderEffect2
    : CustomEffect<BorderEffect2.Props>
{
    /// <summary>
    /// Represents the properties of the <see cref="BorderEffect2"/> effect.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Transparent is the default.
        /// </summary>
        private static readonly EffectPropertyValueSpec edgeModeSpec =
            new(BorderEdgeMode2.Transparent, null, null);

        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Border 2";

        protected internal override string GetCategory() => EffectCategories.Transform;

        protected internal override string GetAuthor() => "Paint.NET";

        protected internal override string GetDescription() => "Similar to Border, but adds the Transparent edge mode.";

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<BorderEdgeMode2> EdgeMode => CreateEnumPropertyAccessor<BorderEdgeMode2>(0, edgeModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Starts as null, so the first OnPrepareForRender always builds a transform.
        /// </summary>
        private BorderEdgeMode2? edgeMode;

        protected override void OnInitialize()
        {
            Properties.EdgeMode.SetValue(BorderEdgeMode2.Transparent);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var edgeMode = Properties.EdgeMode.GetValue();

            // The transform is rebuilt only when the edge mode changes, not on every render.
            if (!this.edgeMode.HasValue || edgeMode != this.edgeMode.Value)
            {
                this.edgeMode = edgeMode;

                ITransformNode transform;

                switch (edgeMode)
                {
                    case BorderEdgeMode2.Clamp:
                    case BorderEdgeMode2.Wrap:
                    case BorderEdgeMode2.Mirror:
                        // The built-in border transform takes the same mode for both the X and Y
                        // axes.
                        transform = EffectContext.CreateBorderTransform(edgeMode, edgeMode);
                        break;
                    case BorderEdgeMode2.Transparent:
                        // There is no built-in Transparent border mode, so a custom transform
                        // handles it.
                        transform = new TransparentEdgeModeTransform(EffectContext);
                        break;
                    default:
                        // Any value outside the four known modes throws here.
                        throw ExceptionUtil.InvalidEnumArgumentException(edgeMode, "EdgeMode");
                }

                TransformGraph.SetSingleTransformNode(transform);
                // No field keeps the transform, so the local reference is released only after it
                // has been placed in the graph.
                transform.Dispose();
            }

            base.OnPrepareForRender(changeType);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderEffect2"/> class.
    /// </summary>
    /// <param name="factory">The device effect factory to use.</param>
    public BorderEffect2(Direct2D1.IDeviceEffectFactory factory)
        : base(factory)
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BorderEffect2"/> class.
    /// </summary>
    /// <param name="factory">The device effect factory to use.</param>
    /// <param name="input">The input image.</param>
    /// <param name="edgeMode">The edge mode to use for the border effect.</param>
    public BorderEffect2(Direct2D1.IDeviceEffectFactory factory, Direct2D1.IDeviceImage input, BorderEdgeMode2 edgeMode)
        : this(factory)
    {
        Properties.Input.Set(input, invalidate: true);
        Properties.EdgeMode.SetValue(edgeMode);
    }
}
