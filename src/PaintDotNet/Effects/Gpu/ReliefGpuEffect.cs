/*
 * Builds a relief image on the GPU by feeding the source image into Direct2D's 3x3 convolution,
 * whose kernel is rebuilt from the Angle property. OnCreateOutput makes the convolution and keeps
 * it in a field, and OnInvalidateDeviceResources frees it. OnInspectTokenChanges asks for an
 * output update on every token change. OnUpdateOutput then writes a new kernel into that same
 * effect, so it needs OnCreateOutput to have run first.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Relief over Direct2D's built-in 3x3 convolution: each pixel keeps its colour and gains the
    /// difference of its neighbours along the light's angle (-180..180 degrees), so edges facing
    /// the light brighten and those facing away darken.
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class ReliefGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Holds the convolution for the current device; it is null before OnCreateOutput runs and
        /// after a device invalidation.
        /// </summary>
        private ConvolveMatrixEffect? convolveEffect;

        private enum PropertyNames
        {
            Angle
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
                new DoubleProperty(PropertyNames.Angle, 45, -180, 180),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Frees the convolution tied to the lost device; OnCreateOutput builds a new one.
            DisposableUtil.Free(ref this.convolveEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.convolveEffect = new ConvolveMatrixEffect(deviceContext);
            this.convolveEffect.Properties.Input.Set(Environment.SourceImage);
            // Convolves only the colour channels and passes alpha through unchanged.
            this.convolveEffect.Properties.PreserveAlpha.SetValue(true);
            // A hard border treats pixels outside the image as transparent rather than repeating
            // the edge pixels.
            this.convolveEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
            this.convolveEffect.Properties.ClampOutput.SetValue(true);
            return this.convolveEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Converts the property's degrees to radians for Cos and Sin.
            double angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value * Math.PI / 180.0;
            float dx = (float)Math.Cos(angle);
            // Negated because image y grows downward, so a positive angle points the light up.
            float dy = (float)-Math.Sin(angle);

            // The centre weighs 1; each neighbour weighs its offset along the light's direction, so
            // the neighbours sum to 0 and flat areas keep their colour.
            float[,] kernel = new float[3, 3];
            for (int y = -1; y <= 1; ++y)
            {
                for (int x = -1; x <= 1; ++x)
                {
                    // At angle 0, dx = 1 and dy = 0, so each weight is x: every row is -1, 0, 1,
                    // except that the centre weighs 1.
                    kernel[y + 1, x + 1] = (x == 0 && y == 0) ? 1.0f : (x * dx) + (y * dy);
                }
            }

            // The ! relies on OnCreateOutput having set the field.
            this.convolveEffect!.Properties.SetKernelMatrixAndSize(kernel);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
