/*
 * Defines a custom effect that rearranges the channels of its single input according to a swizzle
 * property, with an alpha mode property. On each render preparation the implementation rebuilds a
 * three-node chain: unpremultiply the input, apply the swizzle, then premultiply the result. The
 * two conversion nodes are created once at initialization and reused, while the swizzle node is
 * recreated for the current swizzle value. The two conversions are switched on together, and only
 * when alpha is not straight and the swizzle moves the alpha channel.
 */
namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A pixel shader effect that performs pixel swizzling of an input.
/// </summary>
public sealed class PixelSwizzleEffect
    : CustomEffect<PixelSwizzleEffect.Props>
{
    /// <summary>
    /// The <see cref="EffectProperties"/> for <see cref="PixelSwizzleEffect"/>.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Pixel Swizzle";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Color;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Swizzles the pixels of an input.";
        }

        /// <summary>
        /// Gets an accessor for the input of the effect.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// The default swizzle for property index 0 is RGBA; OnInitialize writes the same value.
        /// </summary>
        private static readonly EffectPropertyValueSpec swizzleSpec = new(PixelSwizzle.RGBA, null, null);

        /// <summary>
        /// Gets an accessor for the pixel swizzle mode of the effect.
        /// </summary>
        public EffectPropertyAccessor<PixelSwizzle> Swizzle => CreateEnumPropertyAccessor<PixelSwizzle>(0, swizzleSpec);

        /// <summary>
        /// The default alpha mode for property index 1 is premultiplied, which matches both
        /// OnInitialize and the convenience constructor.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(PixelSwizzleAlphaMode.Premultiplied, null, null);

        /// <summary>
        /// Gets an accessor for the pixel swizzle alpha mode of the effect.
        /// </summary>
        public EffectPropertyAccessor<PixelSwizzleAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PixelSwizzleAlphaMode>(1, alphaModeSpec);
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Created once in OnInitialize and wrapped as a transform node; only its Enabled property
        /// changes between renders.
        /// </summary>
        private UnPremultiplyEffect2? unPremultiplyInputEffect;
        private ITransformNode? unPremultiplyInputTransform;

        /// <summary>
        /// Rebuilt on every OnPrepareForRender for the current swizzle, with the previous node
        /// freed first.
        /// </summary>
        private ITransformNode? pixelSwizzleTransform;

        private PremultiplyEffect2? premultiplyOutputEffect;
        private ITransformNode? premultiplyOutputTransform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref unPremultiplyInputEffect, disposing);
            DisposableUtil.Free(ref unPremultiplyInputTransform, disposing);

            DisposableUtil.Free(ref pixelSwizzleTransform, disposing);

            DisposableUtil.Free(ref premultiplyOutputEffect, disposing);
            DisposableUtil.Free(ref premultiplyOutputTransform, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            {
                // Writes the defaults explicitly so both properties hold defined values before the
                // first render reads them.
                PixelSwizzle swizzle = PixelSwizzle.RGBA;
                Properties.Swizzle.SetValue(ref swizzle);
            }

            {
                PixelSwizzleAlphaMode alphaMode = PixelSwizzleAlphaMode.Premultiplied;
                Properties.AlphaMode.SetValue(ref alphaMode);
            }

            // Both conversion effects and their nodes are made once here and reused by every later
            // rebuild of the graph.
            unPremultiplyInputEffect = new UnPremultiplyEffect2(EffectContext);
            premultiplyOutputEffect = new PremultiplyEffect2(EffectContext);

            unPremultiplyInputTransform = EffectContext.CreateTransformNodeFromEffect(unPremultiplyInputEffect);
            premultiplyOutputTransform = EffectContext.CreateTransformNodeFromEffect(premultiplyOutputEffect);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var swizzle = Properties.Swizzle.GetValue();
            var alphaMode = Properties.AlphaMode.GetValue();

            // The old swizzle node is freed before its replacement is created, so a changed
            // swizzle leaves no stale node behind.
            DisposableUtil.Free(ref pixelSwizzleTransform);
            pixelSwizzleTransform = PixelSwizzleTransform.Create(EffectContext, swizzle);

            // Clearing first lets the graph be rebuilt from scratch, which is needed because the
            // swizzle node is a new object each time.
            TransformGraph.Clear();
            TransformGraph.AddNode(unPremultiplyInputTransform!);
            TransformGraph.AddNode(pixelSwizzleTransform);
            TransformGraph.AddNode(premultiplyOutputTransform!);

            // Wiring: effect input 0 to unpremultiply, then to swizzle, then to premultiply, which
            // is set as the output below.
            TransformGraph.ConnectToEffectInput(0, unPremultiplyInputTransform!, 0);
            TransformGraph.ConnectNode(unPremultiplyInputTransform!, pixelSwizzleTransform, 0);
            TransformGraph.ConnectNode(pixelSwizzleTransform, premultiplyOutputTransform!, 0);

            TransformGraph.SetOutputNode(premultiplyOutputTransform!);

            // Both effects get the same flag, so unpremultiplying the input and premultiplying the
            // output always stay paired.
            bool premultiplicationNeeded = NeedsPremultiplication(swizzle, alphaMode);
            unPremultiplyInputEffect!.Properties.Enabled.SetValue(ref premultiplicationNeeded);
            premultiplyOutputEffect!.Properties.Enabled.SetValue(ref premultiplicationNeeded);
            
            base.OnPrepareForRender(changeType);
        }

        /// <summary>
        /// True only when the alpha mode is not Straight and GetOutputChannel for A returns a
        /// channel other than A. Straight-alpha input, or a swizzle that leaves alpha in place,
        /// skips both conversions.
        /// </summary>
        private static bool NeedsPremultiplication(PixelSwizzle swizzle, PixelSwizzleAlphaMode alphaMode)
        {
            return alphaMode != PixelSwizzleAlphaMode.Straight
                && swizzle.GetOutputChannel(ChannelSelector.A) != ChannelSelector.A;
        }
    }

    public PixelSwizzleEffect(IDeviceEffectFactory factory) : base(factory)
    {
    }

    /// <summary>
    /// Convenience constructor: after the base constructor runs, it sets the input and both
    /// properties; the alpha mode defaults to premultiplied, matching the property spec.
    /// </summary>
    public PixelSwizzleEffect(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        PixelSwizzle swizzle,
        PixelSwizzleAlphaMode alphaMode = PixelSwizzleAlphaMode.Premultiplied)
        : this(factory)
    {
        Properties.Input.Set(input, invalidate: true);

        Properties.Swizzle.SetValue(ref swizzle);
        Properties.AlphaMode.SetValue(ref alphaMode);
    }
}
