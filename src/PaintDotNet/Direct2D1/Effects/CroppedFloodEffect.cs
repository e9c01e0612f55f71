/*
 * Builds a custom Direct2D source effect that fills a rectangle with one color. Props defines four
 * indexed properties (color, rect, border mode, alpha mode) with their defaults. Impl creates five
 * sub-effects and their transform nodes once in OnInitialize. OnPrepareForRender clears and
 * rebuilds the transform graph from the current property values on every call. Straight-alpha
 * output with a finite, fractional, soft-edged rect takes a longer path: the color is cropped to
 * whole pixels and a soft-cropped white layer supplies the partial edge coverage as a mask.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class CroppedFloodEffect
        : CustomEffect<CroppedFloodEffect.Props>
    {
        public CroppedFloodEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Delegates to the factory constructor first, so Properties exists before the four values
        /// are written through their accessors.
        /// </summary>
        public CroppedFloodEffect(
            IDeviceEffectFactory factory, 
            ColorRgba128Float color,
            RectFloat rect,
            BorderMode borderMode = BorderMode.Soft,
            CroppedFloodAlphaMode alphaMode = CroppedFloodAlphaMode.Premultiplied)
            : this(factory)
        {
            Properties.Color.SetValue(color);
            Properties.Rect.SetValue(rect);
            Properties.BorderMode.SetValue(borderMode);
            Properties.AlphaMode.SetValue(alphaMode);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            private static readonly EffectPropertyValueSpec colorSpec = new(
                new ColorRgba128Float(0, 0, 0, 1f));

            /// <summary>
            /// The infinite default makes rect.IsFinite false, so a freshly created effect takes
            /// the simple flood-and-crop path.
            /// </summary>
            private static readonly EffectPropertyValueSpec rectSpec = new(
                new RectFloat(float.NegativeInfinity, float.NegativeInfinity, float.PositiveInfinity, float.PositiveInfinity));

            private static readonly EffectPropertyValueSpec borderModeSpec = new(
                Direct2D1.BorderMode.Soft);

            private static readonly EffectPropertyValueSpec alphaModeSpec = new(
                CroppedFloodAlphaMode.Premultiplied);

            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected internal override string GetDisplayName()
            {
                return "Cropped Flood";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Source;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Creates a cropped solid color fill.";
            }

            /// <summary>
            /// Each accessor is bound to a fixed property index from 0 to 3 with its spec. Changing
            /// an index changes which stored property the accessor reads and writes.
            /// </summary>
            public EffectPropertyAccessor<ColorRgba128Float> Color => CreateColorRgba128FloatAsVector4FloatPropertyAccessor(0, colorSpec);

            public EffectPropertyAccessor<RectFloat> Rect => CreateRectFloatAsVector4FloatPropertyAccessor(1, rectSpec);

            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(2, borderModeSpec);

            public EffectPropertyAccessor<CroppedFloodAlphaMode> AlphaMode => CreateEnumPropertyAccessor<CroppedFloodAlphaMode>(3, alphaModeSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            // draws a solid color layer
            private FloodEffect2? colorEffect;
            private ITransformNode? colorTransform;

            // crops the solid color layer
            private CropEffect? cropColorEffect;
            private ITransformNode? cropColorTransform;

            // draws an all-white layer
            private FloodEffect? whiteEffect;
            private ITransformNode? whiteTransform;

            // crops the all-white layer
            private CropEffect? cropWhiteEffect;
            private ITransformNode? cropWhiteTransform;

            // alpha-mask blends the solid color layer and the crops it
            private AlphaMaskEffect2? alphaMaskEffect;
            private ITransformNode? alphaMaskTransform;

            /// <summary>
            /// Frees every sub-effect and its transform node before the base disposal.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref colorEffect, disposing);
                DisposableUtil.Free(ref colorTransform, disposing);
                DisposableUtil.Free(ref cropColorEffect, disposing);
                DisposableUtil.Free(ref cropColorTransform, disposing);
                DisposableUtil.Free(ref whiteEffect, disposing);
                DisposableUtil.Free(ref whiteTransform, disposing);
                DisposableUtil.Free(ref cropWhiteEffect, disposing);
                DisposableUtil.Free(ref cropWhiteTransform, disposing);
                DisposableUtil.Free(ref alphaMaskEffect, disposing);
                DisposableUtil.Free(ref alphaMaskTransform, disposing);
                base.Dispose(disposing);
            }

            /// <summary>
            /// Only the sub-effects and their transform nodes are created here. Which nodes are
            /// connected is decided later, in OnPrepareForRender.
            /// </summary>
            protected override unsafe void OnInitialize()
            {
                colorEffect = new(EffectContext);
                cropColorEffect = new(EffectContext);
                whiteEffect = new(EffectContext);
                // Opaque white carries no color of its own. After the soft crop, only its alpha
                // matters, and that alpha becomes the coverage mask.
                whiteEffect.Properties.Color.SetValue(new Vector4Float(1f, 1f, 1f, 1f));
                cropWhiteEffect = new(EffectContext);

                alphaMaskEffect = new(EffectContext);
                // Straight mode treats the color input as unpremultiplied, which matches the
                // straight flood used on the masked path.
                alphaMaskEffect.Properties.AlphaMode.SetValue(AlphaMaskAlphaMode2.Straight);

                colorTransform = EffectContext.CreateTransformNodeFromEffect(colorEffect);
                cropColorTransform = EffectContext.CreateTransformNodeFromEffect(cropColorEffect);
                whiteTransform = EffectContext.CreateTransformNodeFromEffect(whiteEffect);
                cropWhiteTransform = EffectContext.CreateTransformNodeFromEffect(cropWhiteEffect);
                alphaMaskTransform = EffectContext.CreateTransformNodeFromEffect(alphaMaskEffect);

                // Seeds the color and rect from the sub-effects' current values rather than from
                // colorSpec and rectSpec.
                Properties.Color.SetValue(colorEffect.Properties.Color.GetValue());
                Properties.Rect.SetValue(cropColorEffect.Properties.Rect.GetValue());

                Properties.BorderMode.SetValue(cropColorEffect.Properties.BorderMode.GetValue());
                // Alpha mode has no counterpart on the sub-effects, so it is set directly.
                Properties.AlphaMode.SetValue(CroppedFloodAlphaMode.Premultiplied);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                ColorRgba128Float color = Properties.Color.GetValue();
                RectFloat rect = Properties.Rect.GetValue();
                BorderMode borderMode = Properties.BorderMode.GetValue();
                CroppedFloodAlphaMode alphaMode = Properties.AlphaMode.GetValue();

                // The two branches use different node sets and connections, so the graph is
                // emptied before either one is built.
                TransformGraph.Clear();

                // The mask path is used only when the output is straight alpha, the rect is finite
                // and not whole-pixel, and the border is soft. For example, a rect with left edge
                // 0.5, straight alpha and a soft border takes the else branch. A rect of 0,0,10,10
                // stays on this path.
                if (alphaMode == CroppedFloodAlphaMode.Premultiplied || !rect.IsFinite || rect.IsInteger || borderMode == BorderMode.Hard)
                {
                    // Simple case:
                    // color layer -> crop layer -> output

                    colorEffect!.Properties.Color.SetValue(color);
                    // This cast relies on the CroppedFloodAlphaMode values matching
                    // FloodAlphaMode2 numerically.
                    colorEffect!.Properties.AlphaMode.SetValue((FloodAlphaMode2)alphaMode);
                    cropColorEffect!.Properties.Rect.SetValue(rect);
                    cropColorEffect!.Properties.BorderMode.SetValue(borderMode);

                    TransformGraph.AddNode(colorTransform!);
                    TransformGraph.AddNode(cropColorTransform!);
                    TransformGraph.ConnectNode(colorTransform!, cropColorTransform!, 0);
                    TransformGraph.SetOutputNode(cropColorTransform!);
                }
                else
                {
                    // Grows the rect outward to whole pixels. Edges 2.3, 1.5, 7.6 and 4.2 become
                    // 2, 1, 8 and 5, so every partly covered pixel stays inside the color block.
                    RectFloat cropColorRect = RectFloat.FromEdges(
                        MathF.Floor(rect.Left),
                        MathF.Floor(rect.Top),
                        MathF.Ceiling(rect.Right),
                        MathF.Ceiling(rect.Bottom));

                    colorEffect!.Properties.Color.SetValue(color);
                    // Straight alpha with a hard, pixel-aligned crop gives a block of uniform
                    // color and alpha with no partial edge pixels. All fractional coverage then
                    // comes from the mask.
                    colorEffect!.Properties.AlphaMode.SetValue(FloodAlphaMode2.Straight);
                    cropColorEffect!.Properties.Rect.SetValue(cropColorRect);
                    cropColorEffect!.Properties.BorderMode.SetValue(BorderMode.Hard);
                    // The white layer is cropped at the exact fractional rect with a soft border.
                    // An edge pixel that is about half covered gets alpha near 0.5.
                    cropWhiteEffect!.Properties.Rect.SetValue(rect);
                    cropWhiteEffect!.Properties.BorderMode.SetValue(BorderMode.Soft);

                    TransformGraph.AddNode(colorTransform!);
                    TransformGraph.AddNode(cropColorTransform!);
                    TransformGraph.AddNode(whiteTransform!);
                    TransformGraph.AddNode(cropWhiteTransform!);
                    TransformGraph.AddNode(alphaMaskTransform!);
                    
                    // color layer -> crop layer -> input 0
                    TransformGraph.ConnectNode(colorTransform!, cropColorTransform!, 0);

                    // white layer -> crop layer -> input 1
                    TransformGraph.ConnectNode(whiteTransform!, cropWhiteTransform!, 0);

                    // alpha mask -> output
                    TransformGraph.ConnectNode(cropColorTransform!, alphaMaskTransform!, 0);
                    // Input 0 is the content and input 1 is the mask, so swapping these indexes
                    // would mask the white layer with the color instead.
                    TransformGraph.ConnectNode(cropWhiteTransform!, alphaMaskTransform!, 1);
                    TransformGraph.SetOutputNode(alphaMaskTransform!);
                }

                // Runs after the graph is rebuilt, so the base sees the final output node.
                base.OnPrepareForRender(changeType);
            }
        }
    }
}
