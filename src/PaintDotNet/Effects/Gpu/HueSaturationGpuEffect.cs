/*
 * Runs the source image through a chain of three Direct2D effects: hue rotation, then saturation,
 * then a colour matrix for lightness. Each works in the working colour space on premultiplied
 * pixels. OnCreateOutput builds the chain once per device, and OnUpdateOutput only writes the
 * token's values into it, so it relies on OnCreateOutput having run first.
 * OnInvalidateDeviceResources drops the chain.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Hue (-180..180 degrees), saturation (0..200 percent) and lightness (-100..100) over
    /// Direct2D's built-in hue rotation, saturation and colour matrix effects, one after another.
    /// Lightness moves each colour channel toward white (above 0) or black (below 0).
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class HueSaturationGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // D2D1_HUEROTATION_PROP_ANGLE, D2D1_SATURATION_PROP_SATURATION (d2d1effects.h)
        private const int HueRotationAngle = 0;
        private const int SaturationSaturation = 0;

        /// <summary>
        /// These are null until OnCreateOutput makes them, and OnUpdateOutput dereferences them
        /// without a check.
        /// </summary>
        private IDeviceEffect? hueRotationEffect;
        private IDeviceEffect? saturationEffect;
        private ColorMatrixEffect? lightnessEffect;

        private enum PropertyNames
        {
            Hue,
            Saturation,
            Lightness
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
                new Int32Property(PropertyNames.Hue, 0, -180, 180),
                new Int32Property(PropertyNames.Saturation, 100, 0, 200),
                new Int32Property(PropertyNames.Lightness, 0, -100, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Released in the reverse of the order OnCreateOutput makes them, and then the base
            // class frees its own device resources.
            DisposableUtil.Free(ref this.lightnessEffect);
            DisposableUtil.Free(ref this.saturationEffect);
            DisposableUtil.Free(ref this.hueRotationEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.hueRotationEffect = deviceContext.CreateEffect(DeviceEffectIDs.HueRotation);
            // Hue rotation reads the source image, and each later effect takes the previous one as
            // input, so lightness is applied last.
            this.hueRotationEffect.SetInput(0, Environment.SourceImage);

            this.saturationEffect = deviceContext.CreateEffect(DeviceEffectIDs.Saturation);
            this.saturationEffect.SetInput(0, this.hueRotationEffect);

            this.lightnessEffect = new ColorMatrixEffect(deviceContext);
            this.lightnessEffect.Properties.Input.Set(this.saturationEffect);
            // In premultiplied mode the matrix sees straight colour values and the result is
            // premultiplied again, so a fully transparent pixel stays transparent despite the
            // offset row.
            this.lightnessEffect.Properties.AlphaMode.SetValue(ColorMatrixAlphaMode.Premultiplied);
            return this.lightnessEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every change is applied by OnUpdateOutput onto the existing chain, so no token
            // change rebuilds the effects.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Hue is passed in degrees as it is. Saturation and lightness are percentages scaled
            // to fractions, so the default saturation of 100 gives 1.0 and lightness runs from
            // -1.0 to 1.0.
            float hue = Token.GetProperty<Int32Property>(PropertyNames.Hue).Value;
            float saturation = Token.GetProperty<Int32Property>(PropertyNames.Saturation).Value / 100.0f;
            float lightness = Token.GetProperty<Int32Property>(PropertyNames.Lightness).Value / 100.0f;

            this.hueRotationEffect!.SetValue(HueRotationAngle, DeviceEffectPropertyType.Float, hue);
            this.saturationEffect!.SetValue(SaturationSaturation, DeviceEffectPropertyType.Float, saturation);

            // c' = c * scale + offset: toward white, c + (1 - c) * L; toward black, c * (1 + L).
            float scale = 1.0f - System.Math.Abs(lightness);
            // Lightness 50 gives scale 0.5 and offset 0.5, so a channel at 0.2 becomes 0.6.
            // Lightness -50 gives scale 0.5 and offset 0, so 0.8 becomes 0.4. At 0 the matrix is
            // the identity.
            float offset = lightness > 0 ? lightness : 0.0f;
            // The fifth row is the offset added to red, green and blue. Alpha keeps its value,
            // with a factor of 1 and no offset.
            this.lightnessEffect!.Properties.ColorMatrix.SetValue(new Matrix5x4Float(
                scale, 0, 0, 0,
                0, scale, 0, 0,
                0, 0, scale, 0,
                0, 0, 0, 1,
                offset, offset, offset, 0));
            base.OnUpdateOutput(deviceContext);
        }
    }
}
