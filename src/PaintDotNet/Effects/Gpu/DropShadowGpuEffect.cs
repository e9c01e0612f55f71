/*
 * Wraps a drop shadow as a GPU image effect built on PdnDropShadowEffect. It declares blur radius,
 * distance, angle, opacity, a packed 24-bit color, a shadow-only switch and a note shown as a
 * label, and it sets up their controls. OnCreateOutput builds the effect with the source image as
 * input and quality optimization. OnUpdateOutput reads the token, converts the color to linear
 * values paired with the opacity, and pushes everything into that effect. Invalidating device
 * resources frees the effect so it can be rebuilt for the new context.
 */
using System;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.Resources;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class DropShadowGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            BlurRadius,
            Distance,
            Angle,
            Opacity,
            Color,
            ShadowOnly,
            /// <summary>
            /// Note only carries a footnote label for the dialog; OnUpdateOutput never reads it.
            /// </summary>
            Note
        }

        /// <summary>
        /// Null until OnCreateOutput runs; OnUpdateOutput uses it without a check, so creation must
        /// come first.
        /// </summary>
        private PdnDropShadowEffect? dropShadowEffect;

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Opacity is a fraction from 0 to 1 (default 0.75) that later becomes the shadow's
            // alpha. Color is a packed integer from 0 to 0xFFFFFF with no alpha of its own,
            // defaulting to 0.
            return new PropertyCollection(
            [
                new DoubleProperty(PropertyNames.BlurRadius, 10, 0, 100),
                new DoubleProperty(PropertyNames.Distance, 10, 0, 100),
                new DoubleProperty(PropertyNames.Angle, -45, -180, +180),
                new DoubleProperty(PropertyNames.Opacity, 0.75, 0, 1),
                new Int32Property(PropertyNames.Color, 0, 0, 0xffffff),
                new BooleanProperty(PropertyNames.ShadowOnly, false),
                new StringProperty(PropertyNames.Note, string.Empty),
            ]);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DropShadowEffect.BlurRadius.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.DecimalPlaces, 1);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.SliderShowTickMarks, true);

            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DropShadowEffect.Distance.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.DecimalPlaces, 1);

            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DropShadowEffect.Angle.DisplayName"));
            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(PropertyNames.Opacity, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DropShadowEffect.Opacity.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Opacity, ControlInfoPropertyNames.ShowUpDownControl, false);
            configUI.SetPropertyControlValue(PropertyNames.Opacity, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Opacity, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Opacity, ControlInfoPropertyNames.UpDownIncrement, 0.01);

            configUI.SetPropertyControlValue(PropertyNames.Color, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("DropShadowEffect.Color.DisplayName"));
            configUI.SetPropertyControlType(PropertyNames.Color, PropertyControlType.ColorWheel);

            // The checkbox text is supplied as the description, and its display name is blank.
            configUI.SetPropertyControlValue(PropertyNames.ShadowOnly, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.ShadowOnly, ControlInfoPropertyNames.Description, PdnResources.GetString("DropShadowEffect.ShadowOnly.DisplayName"));

            // Shown as a label control whose text comes from the footnote resource rather than
            // from the property's value.
            configUI.SetPropertyControlType(PropertyNames.Note, PropertyControlType.Label);
            configUI.SetPropertyControlValue(PropertyNames.Note, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Note, ControlInfoPropertyNames.Description, PdnResources.GetString("DropShadowEffect.Footnote"));

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the effect tied to the old context before the base class runs, so a later
            // OnCreateOutput builds one for the current device.
            DisposableUtil.Free(ref dropShadowEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any change at all requests a recreated output rather than an in-place update.
            return InspectTokenAction.RecreateOutput;
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            dropShadowEffect = new PdnDropShadowEffect(deviceContext);
            dropShadowEffect.Properties.Input.Set(Environment.SourceImage);
            // The quality optimization is chosen once, at creation; OnUpdateOutput never changes
            // it.
            dropShadowEffect.Properties.Optimization.SetValue(PdnDropShadowOptimization.Quality);
            return dropShadowEffect;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double blurRadius = Token.GetProperty<DoubleProperty>(PropertyNames.BlurRadius).Value;
            double distance = Token.GetProperty<DoubleProperty>(PropertyNames.Distance).Value;
            double angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            double opacity = Token.GetProperty<DoubleProperty>(PropertyNames.Opacity).Value;
            // The token's packed integer is unpacked into a 24-bit color.
            ColorBgr24 baseColor = ColorBgr24.FromInt24(Token.GetProperty<Int32Property>(PropertyNames.Color).Value);
            bool shadowOnly = Token.GetProperty<BooleanProperty>(PropertyNames.ShadowOnly).Value;

            // The chosen color is treated as sRGB and converted to linear values; a channel of
            // 0x80 (about 0.502) becomes about 0.216, while 0 and 0xFF stay at 0 and 1.
            ColorRgb96Float linearBase = (ColorRgb96Float)(LinearColor)(SrgbColor)baseColor;
            // Opacity becomes alpha, so the defaults of black and 0.75 give a shadow color of (0,
            // 0, 0, 0.75).
            ColorRgba128Float shadowColor = new ColorRgba128Float(linearBase, (float)opacity);

            dropShadowEffect.Properties.BlurRadius.SetValue((float)blurRadius);
            dropShadowEffect.Properties.Distance.SetValue((float)distance);
            dropShadowEffect.Properties.Angle.SetValue((float)angle);
            dropShadowEffect.Properties.Color.SetValue(shadowColor);
            dropShadowEffect.Properties.ShadowOnly.SetValue(shadowOnly);

            // The base update runs after every shadow property is set, so it works from the
            // complete configuration.
            base.OnUpdateOutput(deviceContext);
        }
    }
}
