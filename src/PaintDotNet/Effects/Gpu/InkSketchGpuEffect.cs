/*
 * Builds a Direct2D graph from the source image along two paths. Grey conversion, edge detection
 * and inversion make the ink, and a colour matrix fades the original colour toward white. A
 * multiply blend then combines them, so dark ink lines darken the faded colour and white areas
 * leave it unchanged. OnCreateOutput makes the graph once per device, OnUpdateOutput writes the
 * ink strength and colouring into it and relies on OnCreateOutput having run, and
 * OnInvalidateDeviceResources frees it.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Ink sketch over Direct2D's built-in effects: the ink is the grey image's edges (edge
    /// detection at the ink outline's strength, 0..99, inverted to dark lines on white); the
    /// colouring (0..100) is how much of the image's colour stays (the rest fades to white); the ink
    /// multiplies the colouring.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class InkSketchGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// These are null until OnCreateOutput makes them, and OnUpdateOutput dereferences them
        /// without a check.
        /// </summary>
        private GrayscaleEffect? grayscaleEffect;
        private EdgeDetectionEffect? edgeEffect;
        private InvertEffect? invertEffect;
        private ColorMatrixEffect? coloringEffect;
        private BlendEffect? blendEffect;

        private enum PropertyNames
        {
            InkOutline,
            Coloring
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.InkOutline, 50, 0, 99),
                new Int32Property(PropertyNames.Coloring, 50, 0, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Freed in the reverse order of creation, blend first, before the base class frees its
            // own resources.
            DisposableUtil.Free(ref this.blendEffect);
            DisposableUtil.Free(ref this.coloringEffect);
            DisposableUtil.Free(ref this.invertEffect);
            DisposableUtil.Free(ref this.edgeEffect);
            DisposableUtil.Free(ref this.grayscaleEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.grayscaleEffect = new GrayscaleEffect(deviceContext, Environment.SourceImage);
            // The blur radius of 0.5 is fixed here and smooths the grey image before edges are
            // found. Only the strength changes with the token.
            this.edgeEffect = new EdgeDetectionEffect(deviceContext, this.grayscaleEffect, blurRadius: 0.5f);

            this.invertEffect = new InvertEffect(deviceContext);
            this.invertEffect.Properties.Input.Set(this.edgeEffect);

            this.coloringEffect = new ColorMatrixEffect(deviceContext);
            // The colouring path reads the source image directly, not the grey one, so that colour
            // survives.
            this.coloringEffect.Properties.Input.Set(Environment.SourceImage);
            // Premultiplied mode unpremultiplies before the matrix and premultiplies after, so
            // transparent pixels stay transparent despite the white offset.
            this.coloringEffect.Properties.AlphaMode.SetValue(ColorMatrixAlphaMode.Premultiplied);

            this.blendEffect = new BlendEffect(deviceContext);
            this.blendEffect.Properties.Destination.Set(this.coloringEffect);
            // Multiplying by the inverted edges means that white (1), where there is no edge,
            // leaves the colouring as it is, and dark lines scale it toward black.
            this.blendEffect.Properties.Source.Set(this.invertEffect);
            this.blendEffect.Properties.Mode.SetValue(BlendMode.Multiply);
            return this.blendEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every change is written by OnUpdateOutput onto the existing graph, so no token
            // change rebuilds the effects.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Both are percentages scaled to fractions. Ink 0..99 becomes an edge strength of
            // 0..0.99, and colouring 0..100 becomes 0..1.
            float ink = Token.GetProperty<Int32Property>(PropertyNames.InkOutline).Value / 100.0f;
            float coloring = Token.GetProperty<Int32Property>(PropertyNames.Coloring).Value / 100.0f;

            this.edgeEffect!.Properties.Strength.SetValue(ink);

            // c' = c * coloring + (1 - coloring): the colour fades toward white.
            float offset = 1.0f - coloring;
            // Colouring 50 gives scale 0.5 and offset 0.5, so a channel at 0.2 becomes 0.6.
            // Colouring 0 turns every colour white, and 100 leaves it unchanged. Alpha passes
            // through with a factor of 1.
            this.coloringEffect!.Properties.ColorMatrix.SetValue(new Matrix5x4Float(
                coloring, 0, 0, 0,
                0, coloring, 0, 0,
                0, 0, coloring, 0,
                0, 0, 0, 1,
                offset, offset, offset, 0));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
