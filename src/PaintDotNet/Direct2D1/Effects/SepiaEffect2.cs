/*
 * Tones an image sepia through a fixed chain of six transform nodes inside a Direct2D custom
 * effect. The chain converts alpha to straight and gamma to sRGB, makes the image grayscale, then
 * shifts red and blue with per-channel exponents before undoing both conversions. Props declares
 * the input and the three properties, each with its spec, and creates Impl. Impl builds and wires
 * the nodes once in OnInitialize, and before each render OnPrepareForRender reads the properties
 * and retunes the nodes. Where the input already has straight alpha or sRGB gamma, the matching
 * conversions are set to passthrough.
 */
using System;

namespace PaintDotNet.Direct2D1.Effects;

public sealed class SepiaEffect2
    : CustomEffect<SepiaEffect2.Props>
{
    public SepiaEffect2(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Builds the effect through the factory constructor, then attaches the image to input 0 and
    /// stores the three property values.
    /// </summary>
    public SepiaEffect2(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        float intensity = 0.5f,
        SepiaAlphaMode2 alphaMode = SepiaAlphaMode2.Premultiplied,
        SepiaInputGamma2 inputGamma = SepiaInputGamma2.Srgb)
        : this(factory)
    {
        Properties.Input.Set(input, true);
        Properties.Intensity.SetValue(ref intensity);
        Properties.AlphaMode.SetValue(ref alphaMode);
        Properties.InputGamma.SetValue(ref inputGamma);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Sepia 2";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Photo;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Applies a Sepia tone to an image, and has a configurable intensity.";
        }

        /// <summary>
        /// Input 0 is the only effect input, and OnInitialize connects it to the first node of the
        /// chain.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(inputIndex: 0);

        /// <summary>
        /// Property indices 0, 1 and 2 identify the properties, so each accessor must keep its own
        /// distinct index.
        /// </summary>
        public EffectPropertyAccessor<float> Intensity
            => CreateFloatPropertyAccessor(index: 0, intensitySpec);

        public EffectPropertyAccessor<SepiaAlphaMode2> AlphaMode
            => CreateEnumPropertyAccessor<SepiaAlphaMode2>(index: 1, alphaModeSpec);

        public EffectPropertyAccessor<SepiaInputGamma2> InputGamma
            => CreateEnumPropertyAccessor<SepiaInputGamma2>(index: 2, inputGammaSpec);

        /// <summary>
        /// The allowed range is 0 to 1, and OnPrepareForRender clamps the value to that range again
        /// before using it.
        /// </summary>
        private static readonly EffectPropertyValueSpec intensitySpec = new EffectPropertyValueSpec(
            defaultValue: 0.5f,
            minValue: 0.0f,
            maxValue: 1.0f);

        /// <summary>
        /// The enum specs give only a default, because an enum has no numeric range.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new EffectPropertyValueSpec(
            defaultValue: SepiaAlphaMode2.Premultiplied,
            minValue: null,
            maxValue: null);

        private static readonly EffectPropertyValueSpec inputGammaSpec = new EffectPropertyValueSpec(
            defaultValue: SepiaInputGamma2.Srgb,
            minValue: null,
            maxValue: null);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The effects are kept so OnPrepareForRender can change their properties after the graph
        /// is built, and each one backs the transform node of the same name below.
        /// </summary>
        private ConvertAlphaEffect? convertInputAlphaEffect;
        private ConvertGammaEffect? convertInputGammaEffect;
        private GrayscaleEffect2? grayscaleEffect;
        private GammaTransferEffect2? gammaTransferEffect;
        private ConvertGammaEffect? convertOutputGammaEffect;
        private ConvertAlphaEffect? convertOutputAlphaEffect;

        // nodes used at runtime, and so must be disposed
        private ITransformNode? convertInputAlphaTransform;
        private ITransformNode? convertInputGammaTransform;
        private ITransformNode? grayscaleTransform;
        private ITransformNode? gammaTransferTransform;
        private ITransformNode? convertOutputGammaTransform;
        private ITransformNode? convertOutputAlphaTransform;
    
        public Impl()
        {
        }

        /// <summary>
        /// Frees every inner effect and then every transform node before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref convertInputAlphaEffect, disposing);
            DisposableUtil.Free(ref convertInputGammaEffect, disposing);
            DisposableUtil.Free(ref grayscaleEffect, disposing);
            DisposableUtil.Free(ref gammaTransferEffect, disposing);
            DisposableUtil.Free(ref convertOutputGammaEffect, disposing);
            DisposableUtil.Free(ref convertOutputAlphaEffect, disposing);
        
            DisposableUtil.Free(ref convertInputAlphaTransform, disposing);
            DisposableUtil.Free(ref convertInputGammaTransform, disposing);
            DisposableUtil.Free(ref grayscaleTransform, disposing);
            DisposableUtil.Free(ref gammaTransferTransform, disposing);
            DisposableUtil.Free(ref convertOutputGammaTransform, disposing);
            DisposableUtil.Free(ref convertOutputAlphaTransform, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Resets the three properties to the same defaults that the specs declare.
            Properties.Intensity.SetValue(0.5f);
            Properties.AlphaMode.SetValue(SepiaAlphaMode2.Premultiplied);
            Properties.InputGamma.SetValue(SepiaInputGamma2.Srgb);

            convertInputAlphaEffect = new ConvertAlphaEffect(this.EffectContext);
            convertInputGammaEffect = new ConvertGammaEffect(this.EffectContext);
            // The stages between the input and output alpha conversions all handle straight alpha,
            // so these inner effects are fixed to Straight and never changed later.
            convertInputGammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Straight);
            grayscaleEffect = new GrayscaleEffect2(this.EffectContext);
            grayscaleEffect.Properties.AlphaMode.SetValue(GrayscaleAlphaMode2.Straight);
            gammaTransferEffect = new GammaTransferEffect2(EffectContext);
            // Turns the gamma transfer's alpha option off, so only the colour exponents set later
            // shape the output.
            gammaTransferEffect.Properties.AlphaDisable.SetValue(true);
            gammaTransferEffect.Properties.AlphaMode.SetValue(GammaTransferAlphaMode2.Straight);
            convertOutputGammaEffect = new ConvertGammaEffect(this.EffectContext);
            convertOutputGammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Straight);
            convertOutputAlphaEffect = new ConvertAlphaEffect(this.EffectContext);
        
            convertInputAlphaTransform = this.EffectContext.CreateTransformNodeFromEffect(convertInputAlphaEffect);
            convertInputGammaTransform = this.EffectContext.CreateTransformNodeFromEffect(convertInputGammaEffect);
            grayscaleTransform = this.EffectContext.CreateTransformNodeFromEffect(grayscaleEffect);
            gammaTransferTransform = this.EffectContext.CreateTransformNodeFromEffect(gammaTransferEffect);
            convertOutputGammaTransform = this.EffectContext.CreateTransformNodeFromEffect(convertOutputGammaEffect);
            convertOutputAlphaTransform = this.EffectContext.CreateTransformNodeFromEffect(convertOutputAlphaEffect);
        
            // Each node must be added to the graph before it can be connected.
            this.TransformGraph.AddNode(convertInputAlphaTransform);
            this.TransformGraph.AddNode(convertInputGammaTransform);
            this.TransformGraph.AddNode(grayscaleTransform);
            this.TransformGraph.AddNode(gammaTransferTransform);
            this.TransformGraph.AddNode(convertOutputGammaTransform);
            this.TransformGraph.AddNode(convertOutputAlphaTransform);
        
            // Wires the linear chain in order: input, alpha in, gamma in, grayscale, gamma
            // transfer, gamma out, alpha out. Reordering these calls would apply the colour shift
            // to data in the wrong alpha or gamma form.
            this.TransformGraph.ConnectToEffectInput(toEffectInputIndex: 0, convertInputAlphaTransform, inputIndex: 0);
            this.TransformGraph.ConnectNode(convertInputAlphaTransform, convertInputGammaTransform, inputIndex: 0);
            this.TransformGraph.ConnectNode(convertInputGammaTransform, grayscaleTransform, inputIndex: 0);
            this.TransformGraph.ConnectNode(grayscaleTransform, gammaTransferTransform, inputIndex: 0);
            this.TransformGraph.ConnectNode(gammaTransferTransform, convertOutputGammaTransform, inputIndex: 0);
            this.TransformGraph.ConnectNode(convertOutputGammaTransform, convertOutputAlphaTransform, inputIndex: 0);
            this.TransformGraph.SetOutputNode(convertOutputAlphaTransform);
        
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Clamping keeps the exponents below between their endpoints even if an out-of-range
            // intensity was stored.
            float intensity = Math.Clamp(Properties.Intensity.GetValue(), 0, 1);
            SepiaAlphaMode2 alphaMode = Properties.AlphaMode.GetValue();
            SepiaInputGamma2 inputGamma = Properties.InputGamma.GetValue();
        
            // A premultiplied input is unpremultiplied so the later stages see straight colour,
            // while a straight input passes through unchanged.
            convertInputAlphaEffect!.Properties.Mode.SetValue(alphaMode == SepiaAlphaMode2.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Unpremultiply);
            // A linear input is converted to sRGB, so the grayscale and exponent steps always work
            // on sRGB values.
            convertInputGammaEffect!.Properties.Mode.SetValue(inputGamma == SepiaInputGamma2.Srgb ? ConvertGammaMode.Passthrough : ConvertGammaMode.LinearToSrgb);
        
            // Intensity 0 gives both exponents 1.0, leaving plain grayscale. Intensity 0.5 gives
            // red 0.8 and blue 1.2, so a gray level of 0.5 becomes about 0.57 red and 0.44 blue, a
            // warm brown. Intensity 1 gives red 0.6 and blue 1.4.
            float redExponent = float.Lerp(1.0f, 0.6f, intensity);
            float blueExponent = float.Lerp(1.0f, 1.4f, intensity);
            gammaTransferEffect!.Properties.RedExponent.SetValue(redExponent);
            gammaTransferEffect!.Properties.BlueExponent.SetValue(blueExponent);
        
            // The output stages mirror the input choices, converting back to linear and
            // re-premultiplying, so the result matches the input's gamma and alpha form.
            convertOutputGammaEffect!.Properties.Mode.SetValue(inputGamma == SepiaInputGamma2.Srgb ? ConvertGammaMode.Passthrough : ConvertGammaMode.SrgbToLinear);
            convertOutputAlphaEffect!.Properties.Mode.SetValue(alphaMode == SepiaAlphaMode2.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Premultiply);
        
            // The properties are applied to the inner effects before the base class continues its
            // render preparation.
            base.OnPrepareForRender(changeType);
        }
    }
}
