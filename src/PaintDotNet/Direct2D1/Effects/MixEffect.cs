/*
 * Combines a destination image (effect input 0) and a source image (input 1) using one of four
 * kinds of operation chosen by the Mode property: composite, blend, a second blend family, or
 * alpha masking. Each input passes through its own alpha-conversion node before the chosen
 * operation, and the result passes through a third conversion node, so the caller's AlphaMode can
 * differ from the alpha mode the operation works in. Impl builds the three conversion nodes once
 * in OnInitialize. On each OnPrepareForRender it reads both properties, creates or reuses the
 * operation node, sets all three converters, and wires converters to the operation.
 */
using System.Diagnostics;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Provides composite modes, blend modes, and alpha masking in the same effect.
/// </summary>
public sealed class MixEffect
    : CustomEffect<MixEffect.Props>
{
    public MixEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Destination becomes input 0 and source input 1, which is the order OnPrepareForRender feeds
    /// into the operation node's inputs 0 and 1.
    /// </summary>
    public MixEffect(
        IDeviceEffectFactory factory,
        IDeviceImage destination,
        IDeviceImage source,
        MixMode mode,
        MixAlphaMode alphaMode = MixAlphaMode.Premultiplied)
        : this(factory)
    {
        Properties.Destination.Set(destination, true);
        Properties.Source.Set(source, true);
        Properties.Mode.SetValue(in mode);
        Properties.AlphaMode.SetValue(in alphaMode);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl() => new Impl();

        protected internal override string GetDisplayName() => "Mix";

        protected internal override string GetCategory() => EffectCategories.Composite;

        protected internal override string GetAuthor() => "Paint.NET";

        protected internal override string GetDescription() => "Provides composite modes, blend modes, and alpha masking in the same effect.";

        /// <summary>
        /// Input indices here must match the effect input indices that OnInitialize connects to the
        /// destination and source converters.
        /// </summary>
        public EffectInputAccessor Destination => CreateInputAccessor(0);
        public EffectInputAccessor Source => CreateInputAccessor(1);

        /// <summary>
        /// Default Mode matches the value OnInitialize sets, so a freshly built effect does a
        /// source-over composite.
        /// </summary>
        private static readonly EffectPropertyValueSpec modeSpec = new(MixMode.CompositeSourceOver);
        public EffectPropertyAccessor<MixMode> Mode => CreateEnumPropertyAccessor<MixMode>(0, modeSpec);
        /// <summary>
        /// Default AlphaMode is premultiplied, matching the value OnInitialize sets.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(MixAlphaMode.Premultiplied);
        public EffectPropertyAccessor<MixAlphaMode> AlphaMode => CreateEnumPropertyAccessor<MixAlphaMode>(1, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The three converter nodes are created in OnInitialize and dereferenced with !
        /// afterwards, so OnPrepareForRender relies on OnInitialize having run first.
        /// </summary>
        private EffectTransform<ConvertAlphaEffect>? convertAlphaDst = null;
        private EffectTransform<ConvertAlphaEffect>? convertAlphaSrc = null;
        /// <summary>
        /// Operation nodes are created lazily, the first time their mode family is selected, and
        /// are then kept and reused for later renders.
        /// </summary>
        private EffectTransform<CompositeEffect>? composite = null;
        private EffectTransform<BlendEffect>? blend = null;
        private EffectTransform<BlendEffect2>? blend2 = null;
        private EffectTransform<AlphaMaskEffect2>? alphaMask = null;
        private EffectTransform<ConvertAlphaEffect>? convertAlphaOutput = null;

        public Impl()
        {
        }

        /// <summary>
        /// Frees every node field, including operation nodes that may never have been created,
        /// before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref convertAlphaDst, disposing);
            DisposableUtil.Free(ref convertAlphaSrc, disposing);
            DisposableUtil.Free(ref composite, disposing);
            DisposableUtil.Free(ref blend, disposing);
            DisposableUtil.Free(ref blend2, disposing);
            DisposableUtil.Free(ref alphaMask, disposing);
            DisposableUtil.Free(ref convertAlphaOutput, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Resets both properties to the same defaults as the value specs in Props.
            Properties.Mode.SetValue(MixMode.CompositeSourceOver);
            Properties.AlphaMode.SetValue(MixAlphaMode.Premultiplied);

            // Only the converters are wired here; the operation node between them is chosen and
            // connected in OnPrepareForRender.
            convertAlphaDst = TransformGraph.AddNode(new ConvertAlphaEffect(EffectContext));
            convertAlphaSrc = TransformGraph.AddNode(new ConvertAlphaEffect(EffectContext));
            convertAlphaOutput = TransformGraph.AddNode(new ConvertAlphaEffect(EffectContext));
            TransformGraph.ConnectToEffectInput(0, convertAlphaDst, 0);
            TransformGraph.ConnectToEffectInput(1, convertAlphaSrc, 0);
            TransformGraph.SetOutputNode(convertAlphaOutput);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            MixMode mode = Properties.Mode.GetValue();
            MixAlphaMode alphaMode = Properties.AlphaMode.GetValue();

            ITransformNode transformNode;
            MixAlphaMode effectAlphaMode;

            // The mode is tested against each family in turn; composite, blend and blend2 use the
            // non-overlapping integer ranges 0 to 12, 1000 to 1025 and 2000 to 2007.
            if (mode.IsCompositeMode())
            {
                composite ??= TransformGraph.AddNode(new CompositeEffect(EffectContext));
                composite.Effect.Properties.Mode.SetValue(mode.ToCompositeMode());

                transformNode = composite.Transform;
                // Composite and blend operations are treated as working on premultiplied pixels.
                effectAlphaMode = MixAlphaMode.Premultiplied;
            }
            else if (mode.IsBlendMode())
            {
                blend ??= TransformGraph.AddNode(new BlendEffect(EffectContext));
                blend.Effect.Properties.Mode.SetValue(mode.ToBlendMode());

                transformNode = blend.Transform;
                effectAlphaMode = MixAlphaMode.Premultiplied;
            }
            else if (mode.IsBlendMode2())
            {
                // The straight alpha mode on the blend2 node is set only once, when it is created,
                // because it never changes afterwards.
                if (blend2 is null)
                {
                    blend2 = TransformGraph.AddNode(new BlendEffect2(EffectContext));
                    blend2.Effect.Properties.AlphaMode.SetValue(BlendAlphaMode2.Straight);
                }

                blend2.Effect.Properties.Mode.SetValue(mode.ToBlendMode2());

                transformNode = blend2.Transform;
                // This family works on straight alpha, so premultiplied callers get their inputs
                // un-premultiplied and their output re-premultiplied.
                effectAlphaMode = MixAlphaMode.Straight;
            }
            else if (mode == MixMode.AlphaMask)
            {
                alphaMask ??= TransformGraph.AddNode(new AlphaMaskEffect2(EffectContext));
                // The cast needs AlphaMaskAlphaMode2 values to line up with MixAlphaMode values;
                // the mask runs in the caller's own alpha mode.
                alphaMask.Effect.Properties.AlphaMode.SetValue((AlphaMaskAlphaMode2)alphaMode);

                transformNode = alphaMask.Transform;
                // Because effectAlphaMode equals alphaMode here, alpha masking always takes the
                // passthrough branch below.
                effectAlphaMode = alphaMode;
            }
            else
            {
                throw ExceptionUtil.InvalidEnumArgumentException(mode, "Mode");
            }

            // When the caller and the operation agree on alpha mode, all three converters do
            // nothing.
            if (alphaMode == effectAlphaMode)
            {
                convertAlphaDst!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Passthrough);
                convertAlphaSrc!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Passthrough);
                convertAlphaOutput!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Passthrough);
            }
            else if (alphaMode == MixAlphaMode.Straight && effectAlphaMode == MixAlphaMode.Premultiplied)
            {
                convertAlphaDst!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
                convertAlphaSrc!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
                convertAlphaOutput!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
            }
            else if (alphaMode == MixAlphaMode.Premultiplied && effectAlphaMode == MixAlphaMode.Straight)
            {
                convertAlphaDst!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
                convertAlphaSrc!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.UnPremultiply);
                convertAlphaOutput!.Effect.Properties.Mode.SetValue(ConvertAlphaMode.Premultiply);
            }
            else
            {
                // Reached only if alphaMode is neither of the two values the branches above pair
                // up.
                throw new UnreachableException();
            }

            // The wiring is redone on every call because the operation node can differ from the
            // one used for the previous render.
            TransformGraph.ConnectNode(convertAlphaDst!, transformNode, 0);
            TransformGraph.ConnectNode(convertAlphaSrc!, transformNode, 1);
            TransformGraph.ConnectNode(transformNode, convertAlphaOutput!, 0);

            base.OnPrepareForRender(changeType);
        }
    }
}
