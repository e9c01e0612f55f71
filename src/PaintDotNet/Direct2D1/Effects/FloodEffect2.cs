/*
 * Wraps the built-in FloodEffect in a custom effect that fills its output with one color and lets
 * the caller choose straight or premultiplied alpha. Props declares the color and alpha-mode
 * properties with their defaults and creates Impl. Impl builds a one-node transform graph around
 * an inner FloodEffect when it initializes. Before each render it copies the color into that inner
 * effect, premultiplying it first when the mode asks for it.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class FloodEffect2
        : CustomEffect<FloodEffect2.Props>
    {
        public FloodEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Chains to the factory-only constructor, then writes both values through the public
        /// property accessors.
        /// </summary>
        public FloodEffect2(IDeviceEffectFactory factory, ColorRgba128Float color, FloodAlphaMode2 alphaMode = FloodAlphaMode2.Premultiplied)
            : this(factory)
        {
            Properties.Color.SetValue(color);
            Properties.AlphaMode.SetValue(alphaMode);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            private static readonly EffectPropertyValueSpec colorSpec = new EffectPropertyValueSpec(new ColorRgba128Float(0f, 0f, 0f, 1f));
            private static readonly EffectPropertyValueSpec alphaModeSpec = new EffectPropertyValueSpec(FloodAlphaMode2.Premultiplied);

            protected override CustomEffectImpl CreateImpl() => new Impl();
            protected internal override string GetDisplayName() => "Flood 2";
            protected internal override string GetCategory() => EffectCategories.Source;
            protected internal override string GetAuthor() => "Paint.NET";
            protected internal override string GetDescription() => "Generates an image based on the specified color. Supports straight and premultiplied alpha formats.";

            /// <summary>
            /// Indices 0 and 1 identify the two properties, and the color is stored as a four-float
            /// vector.
            /// </summary>
            public EffectPropertyAccessor<ColorRgba128Float> Color => this.CreateColorRgba128FloatAsVector4FloatPropertyAccessor(0, colorSpec);
            public EffectPropertyAccessor<FloodAlphaMode2> AlphaMode => this.CreateEnumPropertyAccessor<FloodAlphaMode2>(1, alphaModeSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// The inner effect and its node are null until OnInitialize creates them, and Dispose
            /// frees both.
            /// </summary>
            private FloodEffect? floodEffect;
            private ITransformNode? floodTransform;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref floodEffect, disposing);
                DisposableUtil.Free(ref floodTransform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Resets both properties to the same values as colorSpec and alphaModeSpec.
                Properties.Color.SetValue(new ColorRgba128Float(0f, 0f, 0f, 1f));
                Properties.AlphaMode.SetValue(FloodAlphaMode2.Premultiplied);

                floodEffect = new FloodEffect(EffectContext);
                floodTransform = EffectContext.CreateTransformNodeFromEffect(floodEffect);

                // The graph holds only this node, so the output is exactly the inner flood.
                TransformGraph.SetSingleTransformNode(floodTransform);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                ColorRgba128Float constantColor = Properties.Color.GetValue();
                var alphaMode = Properties.AlphaMode.GetValue();

                // For example, the color (1, 0, 0, 0.5) becomes (0.5, 0, 0, 0.5) under
                // Premultiplied and passes through unchanged under Straight. Any other enum value
                // throws.
                switch (alphaMode)
                {
                    case FloodAlphaMode2.Premultiplied:
                        floodEffect.Properties.Color.SetValue((Vector4Float)constantColor.ToPremultiplied());
                        break;

                    case FloodAlphaMode2.Straight:
                        floodEffect.Properties.Color.SetValue((Vector4Float)constantColor);
                        break;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(alphaMode, nameof(alphaMode));
                }

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
