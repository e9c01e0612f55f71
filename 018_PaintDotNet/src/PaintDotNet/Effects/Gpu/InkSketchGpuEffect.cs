using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;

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
        // d2d1effects.h: D2D1_EDGEDETECTION_PROP_STRENGTH, _BLUR_RADIUS;
        // D2D1_COLORMATRIX_PROP_COLOR_MATRIX, _ALPHA_MODE; D2D1_BLEND_PROP_MODE, D2D1_BLEND_MODE_MULTIPLY
        private const int EdgeStrength = 0;
        private const int EdgeBlurRadius = 1;
        private const int ColorMatrixMatrix = 0;
        private const int ColorMatrixAlphaMode = 1;
        private const uint ColorMatrixAlphaModePremultiplied = 1;
        private const int BlendMode = 0;
        private const uint BlendModeMultiply = 0;

        private IDeviceEffect? grayscaleEffect;
        private IDeviceEffect? edgeEffect;
        private IDeviceEffect? invertEffect;
        private IDeviceEffect? coloringEffect;
        private IDeviceEffect? blendEffect;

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
            DisposableUtil.Free(ref this.blendEffect);
            DisposableUtil.Free(ref this.coloringEffect);
            DisposableUtil.Free(ref this.invertEffect);
            DisposableUtil.Free(ref this.edgeEffect);
            DisposableUtil.Free(ref this.grayscaleEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.grayscaleEffect = deviceContext.CreateEffect(DeviceEffectIDs.Grayscale);
            this.grayscaleEffect.SetInput(0, Environment.SourceImage);

            this.edgeEffect = deviceContext.CreateEffect(DeviceEffectIDs.EdgeDetection);
            this.edgeEffect.SetInput(0, this.grayscaleEffect);
            this.edgeEffect.SetValue(EdgeBlurRadius, DeviceEffectPropertyType.Float, 0.5f);

            this.invertEffect = deviceContext.CreateEffect(DeviceEffectIDs.Invert);
            this.invertEffect.SetInput(0, this.edgeEffect);

            this.coloringEffect = deviceContext.CreateEffect(DeviceEffectIDs.ColorMatrix);
            this.coloringEffect.SetInput(0, Environment.SourceImage);
            this.coloringEffect.SetValue(ColorMatrixAlphaMode, DeviceEffectPropertyType.Enum, ColorMatrixAlphaModePremultiplied);

            this.blendEffect = deviceContext.CreateEffect(DeviceEffectIDs.Blend);
            this.blendEffect.SetInput(0, this.coloringEffect);
            this.blendEffect.SetInput(1, this.invertEffect);
            this.blendEffect.SetValue(BlendMode, DeviceEffectPropertyType.Enum, BlendModeMultiply);
            return this.blendEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            float ink = Token.GetProperty<Int32Property>(PropertyNames.InkOutline).Value / 100.0f;
            float coloring = Token.GetProperty<Int32Property>(PropertyNames.Coloring).Value / 100.0f;

            this.edgeEffect!.SetValue(EdgeStrength, DeviceEffectPropertyType.Float, ink);

            // c' = c * coloring + (1 - coloring): the colour fades toward white.
            float offset = 1.0f - coloring;
            float[] matrix =
            [
                coloring, 0, 0, 0,
                0, coloring, 0, 0,
                0, 0, coloring, 0,
                0, 0, 0, 1,
                offset, offset, offset, 0,
            ];
            this.coloringEffect!.SetValue(ColorMatrixMatrix, DeviceEffectPropertyType.Matrix5X4, MemoryMarshal.AsBytes<float>(matrix));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
