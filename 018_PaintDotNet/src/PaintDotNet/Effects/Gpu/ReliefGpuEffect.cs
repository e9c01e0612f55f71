using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.Direct2D1;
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
        // D2D1_CONVOLVEMATRIX_PROP_KERNEL_SIZE_X, _Y, _KERNEL_MATRIX, _PRESERVE_ALPHA,
        // _BORDER_MODE, _CLAMP_OUTPUT (d2d1effects.h); D2D1_BORDER_MODE_HARD
        private const int KernelSizeX = 2;
        private const int KernelSizeY = 3;
        private const int KernelMatrix = 4;
        private const int PreserveAlpha = 8;
        private const int BorderMode = 9;
        private const int ClampOutput = 10;
        private const uint BorderModeHard = 1;

        private IDeviceEffect? convolveEffect;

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
            DisposableUtil.Free(ref this.convolveEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.convolveEffect = deviceContext.CreateEffect(DeviceEffectIDs.ConvolveMatrix);
            this.convolveEffect.SetInput(0, Environment.SourceImage);
            this.convolveEffect.SetValue(KernelSizeX, DeviceEffectPropertyType.UInt32, 3u);
            this.convolveEffect.SetValue(KernelSizeY, DeviceEffectPropertyType.UInt32, 3u);
            this.convolveEffect.SetValue(PreserveAlpha, DeviceEffectPropertyType.Boolean, 1);
            this.convolveEffect.SetValue(BorderMode, DeviceEffectPropertyType.Enum, BorderModeHard);
            this.convolveEffect.SetValue(ClampOutput, DeviceEffectPropertyType.Boolean, 1);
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
            double angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value * Math.PI / 180.0;
            float dx = (float)Math.Cos(angle);
            float dy = (float)-Math.Sin(angle);

            // The centre weighs 1; each neighbour weighs its offset along the light's direction, so
            // the neighbours sum to 0 and flat areas keep their colour.
            float[] kernel = new float[9];
            for (int y = -1; y <= 1; ++y)
            {
                for (int x = -1; x <= 1; ++x)
                {
                    kernel[((y + 1) * 3) + (x + 1)] = (x == 0 && y == 0) ? 1.0f : (x * dx) + (y * dy);
                }
            }

            this.convolveEffect!.SetValue(KernelMatrix, MemoryMarshal.AsBytes<float>(kernel));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
