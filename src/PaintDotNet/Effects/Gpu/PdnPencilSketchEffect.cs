/*
 * Turns an image into a pencil sketch on the GPU by wiring stock Direct2D effects into one
 * transform graph. Props declares three parameters plus one input, and Impl builds the graph once
 * in OnInitialize, then pushes clamped parameter values into the inner effects in
 * OnPrepareForRender before each render. The input goes through an alpha conversion and then
 * splits in two: one branch is only made grayscale, while the other is blurred, shifted in
 * brightness and contrast, inverted and made grayscale. A color dodge blend joins the two
 * branches, and a final alpha conversion undoes the first one.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using System;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu;

public sealed class PdnPencilSketchEffect
    : CustomEffect<PdnPencilSketchEffect.Props>
{
    public PdnPencilSketchEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Each accessor's index (0, 1, 2) is the property slot the host uses, and input index 0 is the
    /// one wired into the graph by ConnectToEffectInput, so reordering them breaks that mapping.
    /// </summary>
    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// The clamp in OnPrepareForRender repeats the bounds 1 to 20, so changing this range alone
        /// leaves the two out of step.
        /// </summary>
        private static readonly EffectPropertyValueSpec pencilTipSizeSpec =
            new(2f, 1f, 20f);

        /// <summary>
        /// The clamp in OnPrepareForRender repeats this range of -0.2 to 0.2, and both must change
        /// together.
        /// </summary>
        private static readonly EffectPropertyValueSpec colorRangeSpec =
            new(0f, -0.2f, 0.2f);

        private static readonly EffectPropertyValueSpec alphaModeSpec =
            new(PdnPencilSketchAlphaMode.Premultiplied, null, null);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return PdnResources.GetString("PencilSketchEffect.Name");
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Stylize;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Transforms an image to appear as though it were sketched with a pencil.";
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> PencilTipSize => CreateFloatPropertyAccessor(0, pencilTipSizeSpec);

        public EffectPropertyAccessor<float> ColorRange => CreateFloatPropertyAccessor(1, colorRangeSpec);

        public EffectPropertyAccessor<PdnPencilSketchAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnPencilSketchAlphaMode>(2, alphaModeSpec);
    }

    /// <summary>
    /// The Impl fields come in pairs, one effect and the transform node wrapping it; the node is
    /// what the graph connects, and the effect is kept so its properties can be set per render.
    /// </summary>
    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        private ConvertAlphaEffect? convertInputAlphaEffect = null;
        private GrayscaleEffect? grayscaleInputEffect = null;
        private GaussianBlurEffect? blurEffect = null;
        private PdnBrightnessContrastEffect? brightnessContrastEffect = null;
        private InvertEffect? invertEffect = null;
        private GrayscaleEffect? grayscaleEffect = null;
        private BlendEffect? colorDodgeEffect = null;
        private ConvertAlphaEffect? convertOutputAlphaEffect = null;

        private ITransformNode? convertInputAlphaTransform = null;
        private ITransformNode? grayscaleInputTransform = null;
        private ITransformNode? blurTransform = null;
        private ITransformNode? brightnessContrastTransform = null;
        private ITransformNode? invertTransform = null;
        private ITransformNode? grayscaleTransform = null;
        private ITransformNode? colorDodgeTransform = null;
        private ITransformNode? convertOutputAlphaTransform = null;

        /// <summary>
        /// Frees every effect and every node, then lets the base class clean up last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref convertInputAlphaEffect, disposing);
            DisposableUtil.Free(ref grayscaleInputEffect, disposing);
            DisposableUtil.Free(ref blurEffect, disposing);
            DisposableUtil.Free(ref brightnessContrastEffect, disposing);
            DisposableUtil.Free(ref invertEffect, disposing);
            DisposableUtil.Free(ref grayscaleEffect, disposing);
            DisposableUtil.Free(ref colorDodgeEffect, disposing);
            DisposableUtil.Free(ref convertOutputAlphaEffect, disposing);
            DisposableUtil.Free(ref convertInputAlphaTransform, disposing);
            DisposableUtil.Free(ref grayscaleInputTransform, disposing);
            DisposableUtil.Free(ref blurTransform, disposing);
            DisposableUtil.Free(ref brightnessContrastTransform, disposing);
            DisposableUtil.Free(ref invertTransform, disposing);
            DisposableUtil.Free(ref grayscaleTransform, disposing);
            DisposableUtil.Free(ref colorDodgeTransform, disposing);
            DisposableUtil.Free(ref convertOutputAlphaTransform, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// These defaults match the spec defaults in Props.
        /// </summary>
        protected override void OnInitialize()
        {
            Properties.PencilTipSize.SetValue(2f);
            Properties.ColorRange.SetValue(0f);
            Properties.AlphaMode.SetValue(PdnPencilSketchAlphaMode.Premultiplied);

            convertInputAlphaEffect = new ConvertAlphaEffect(EffectContext);
            grayscaleInputEffect = new GrayscaleEffect(EffectContext);
            blurEffect = new GaussianBlurEffect(EffectContext);
            // With Direct2D's hard border mode, the blur keeps the input's bounds instead of
            // fading into transparent pixels past the edge.
            blurEffect.Properties.Optimization.SetValue(GaussianBlurOptimization.Quality);
            blurEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
            brightnessContrastEffect = new PdnBrightnessContrastEffect(EffectContext);
            invertEffect = new InvertEffect(EffectContext);
            grayscaleEffect = new GrayscaleEffect(EffectContext);
            colorDodgeEffect = new BlendEffect(EffectContext);
            // In a Direct2D blend, input 0 is the destination and input 1 is the source. Color
            // dodge divides the destination by one minus the source, so the inverted blur makes
            // flat areas go near white and edges stay dark.
            colorDodgeEffect.Properties.Mode.SetValue(BlendMode.ColorDodge);
            convertOutputAlphaEffect = new ConvertAlphaEffect(EffectContext);
            
            this.convertInputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(this.convertInputAlphaEffect);
            this.grayscaleInputTransform = EffectContext.CreateTransformNodeFromEffect(this.grayscaleInputEffect);
            this.blurTransform = EffectContext.CreateTransformNodeFromEffect(this.blurEffect);
            this.brightnessContrastTransform = EffectContext.CreateTransformNodeFromEffect(this.brightnessContrastEffect);
            this.invertTransform = EffectContext.CreateTransformNodeFromEffect(this.invertEffect);
            this.grayscaleTransform = EffectContext.CreateTransformNodeFromEffect(this.grayscaleEffect);
            this.colorDodgeTransform = EffectContext.CreateTransformNodeFromEffect(this.colorDodgeEffect);
            this.convertOutputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(this.convertOutputAlphaEffect);

            // Direct2D needs a node added to the graph before it can be connected, so these calls
            // must come before the connections below.
            this.TransformGraph.AddNode(this.convertInputAlphaTransform);
            this.TransformGraph.AddNode(this.grayscaleInputTransform);
            this.TransformGraph.AddNode(this.blurTransform);
            this.TransformGraph.AddNode(this.brightnessContrastTransform);
            this.TransformGraph.AddNode(this.invertTransform);
            this.TransformGraph.AddNode(this.grayscaleTransform);
            this.TransformGraph.AddNode(this.colorDodgeTransform);
            this.TransformGraph.AddNode(this.convertOutputAlphaTransform);

            this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlphaTransform, 0);

            // The converted input fans out to both branches; the grayscale-only branch is never
            // blurred, which keeps fine detail in the dodge's destination.
            this.TransformGraph.ConnectNode(this.convertInputAlphaTransform, grayscaleInputTransform, 0);
            this.TransformGraph.ConnectNode(this.convertInputAlphaTransform, blurTransform, 0);
            this.TransformGraph.ConnectNode(this.blurTransform, this.brightnessContrastTransform, 0);
            this.TransformGraph.ConnectNode(this.brightnessContrastTransform, this.invertTransform, 0);
            this.TransformGraph.ConnectNode(this.invertTransform, this.grayscaleTransform, 0);
            this.TransformGraph.ConnectNode(this.grayscaleInputTransform, this.colorDodgeTransform, 0);
            // Slot 1 makes the inverted, blurred branch the dodge source; swapping it with slot 0
            // would reverse the division.
            this.TransformGraph.ConnectNode(this.grayscaleTransform, this.colorDodgeTransform, 1);
            this.TransformGraph.ConnectNode(this.colorDodgeTransform, this.convertOutputAlphaTransform, 0);
            this.TransformGraph.SetOutputNode(this.convertOutputAlphaTransform);

            base.OnInitialize();
        }

        /// <summary>
        /// Runs before each render, so property changes reach the inner effects without rebuilding
        /// the graph.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            // Values are clamped here as well as bounded by the specs, so any value read outside
            // the range still falls within it.
            float pencilTipSize = Math.Clamp(Properties.PencilTipSize.GetValue(), 1f, 20f);
            float colorRange = Math.Clamp(Properties.ColorRange.GetValue(), -0.2f, 0.2f);
            var alphaMode = Properties.AlphaMode.GetValue();
            // The input and output modes are chosen together. Any mode other than Premultiplied
            // premultiplies on entry and unpremultiplies on exit, so the output keeps the alpha
            // form it came in with.
            convertInputAlphaEffect!.Properties.Mode.SetValue(alphaMode == PdnPencilSketchAlphaMode.Premultiplied ? ConvertAlphaMode.Premultiplied : ConvertAlphaMode.Premultiply);
            // The blur radius is one and a half times the tip size, for example tip 2 gives radius
            // 3 and tip 20 gives radius 30.
            blurEffect!.Properties.StandardDeviation.SetValue(StandardDeviation.FromRadius(pencilTipSize * 1.5f));
            // Brightness and contrast move by the same amount in opposite directions, offset by
            // 0.01. For example, range 0 gives brightness 0.01 and contrast -0.01, range 0.2 gives
            // 0.21 and -0.21, and range -0.2 gives -0.19 and 0.19.
            brightnessContrastEffect!.Properties.Brightness.SetValue(colorRange + 0.01f);
            brightnessContrastEffect!.Properties.Contrast.SetValue(-(colorRange + 0.01f));
            convertOutputAlphaEffect!.Properties.Mode.SetValue(alphaMode == PdnPencilSketchAlphaMode.Premultiplied ? ConvertAlphaMode.Premultiplied : ConvertAlphaMode.Unpremultiply);
            base.OnPrepareForRender(changeType);
        }
    }
}
