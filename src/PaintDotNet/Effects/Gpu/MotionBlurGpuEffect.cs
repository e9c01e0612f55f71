/*
 * Exposes a motion blur to the GPU effect framework by wrapping one PdnMotionBlurEffect device
 * effect, which does the actual blurring. The property collection defines angle, distance,
 * centered and edge mode, and the config UI labels them. OnCreateOutput builds the device effect,
 * wires it to the source image and fixes its Gaussian kernel and straight alpha mode;
 * OnUpdateOutput then copies the current token's four values onto it before calling the base. The
 * device effect sits in a field these methods share, so OnCreateOutput must run before
 * OnUpdateOutput, and OnInvalidateDeviceResources releases it so a later OnCreateOutput builds a
 * fresh one.
 */
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using PaintDotNet.Rendering;
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Threading;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Its only state is the device effect field; user settings live in the token.
    /// </summary>
    internal sealed class MotionBlurGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Input and output are both straight to match the straight alpha mode the device
            // effect is given in OnCreateOutput; change these together.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // A new token starts from these defaults: angle 25 within -180 to +180, distance 10
            // within 1 to 500, centered on, and clamped edges.
            return new PropertyCollection(
                [
                    new DoubleProperty(PropertyNames.Angle, 25, -180, +180),
                    new DoubleProperty(PropertyNames.Distance, 10, 1, 500),
                    new BooleanProperty(PropertyNames.Centered, true),
                    StaticListChoiceProperty.CreateForEnum(PropertyNames.EdgeMode, PdnMotionBlurEdgeMode.Clamp),
                ]);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = PropertyBasedGpuImageEffect.CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(
                PropertyNames.Angle,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("MotionBlurEffectConfigDialog.AngleHeader.Text"));

            // The angle is edited with the angle chooser control rather than the default control
            // for a double.
            configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

            configUI.SetPropertyControlValue(
                PropertyNames.Distance,
                ControlInfoPropertyNames.DisplayName,
                PdnResources.GetString("MotionBlurEffectConfigDialog.DistanceHeader.Text"));

            // A linear scale with small steps (0.01 per up-down click, 0.05 and 0.20 per slider
            // step) lets fractional distances be picked anywhere in the 1 to 500 range.
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.UseExponentialScale, false);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.UpDownIncrement, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderSmallChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderLargeChange, 0.20);
            configUI.SetPropertyControlValue(PropertyNames.Distance, ControlInfoPropertyNames.SliderShowTickMarks, true);

            // With an empty display name the centered checkbox gets no header; its visible text
            // comes from the Description set next.
            configUI.SetPropertyControlValue(PropertyNames.Centered, ControlInfoPropertyNames.DisplayName, string.Empty);

            configUI.SetPropertyControlValue(
                PropertyNames.Centered,
                ControlInfoPropertyNames.Description,
                PdnResources.GetString("MotionBlurEffectConfigDialog.CenteredCheckBox.Text"));

            // Edge mode follows the same pattern: no header name and no header line, with the
            // label carried by Description.
            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.DisplayName, string.Empty);

            configUI.SetPropertyControlValue(
                PropertyNames.EdgeMode,
                ControlInfoPropertyNames.Description,
                PdnResources.GetString("MotionBlurEffectConfigDialog.EdgeMode.Text"));

            configUI.SetPropertyControlValue(PropertyNames.EdgeMode, ControlInfoPropertyNames.ShowHeaderLine, false);
            // NotNull asserts that CreateDefaultConfigUI made a control for EdgeMode; Clamp,
            // Mirror, Transparent and Wrap each get a localized name below.
            var edgeModePropertyControl = configUI.FindControlForPropertyName(PropertyNames.EdgeMode).NotNull();

            edgeModePropertyControl.SetValueDisplayName(
                PdnMotionBlurEdgeMode.Clamp,
                PdnResources.GetString("MotionBlurEffectConfigDialog.EdgeMode.Clamp.Text"));

            edgeModePropertyControl.SetValueDisplayName(
                PdnMotionBlurEdgeMode.Mirror,
                PdnResources.GetString("MotionBlurEffectConfigDialog.EdgeMode.Mirror.Text"));

            edgeModePropertyControl.SetValueDisplayName(
                PdnMotionBlurEdgeMode.Transparent,
                PdnResources.GetString("MotionBlurEffectConfigDialog.EdgeMode.Transparent.Text"));

            edgeModePropertyControl.SetValueDisplayName(
                PdnMotionBlurEdgeMode.Wrap,
                PdnResources.GetString("MotionBlurEffectConfigDialog.EdgeMode.Wrap.Text"));

            return configUI;
        }

        /// <summary>
        /// Every token change, including the first one when oldToken is null, is answered with
        /// UpdateOutput, so new settings go to the existing device effect through OnUpdateOutput.
        /// </summary>
        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            return InspectTokenAction.UpdateOutput;
        }

        /// <summary>
        /// Properties are keyed by these values; Angle and Distance carry explicit numbers, so the
        /// declaration order doesn't decide their keys.
        /// </summary>
        private enum PropertyNames
        {
            Distance = 1,
            Angle = 0,
            Centered = 2,
            EdgeMode = 3,
        }

        /// <summary>
        /// Set in OnCreateOutput and released in OnInvalidateDeviceResources; it is null before the
        /// first output and after each release.
        /// </summary>
        private PdnMotionBlurEffect? motionBlurEffect;

        protected override void OnInvalidateDeviceResources()
        {
            // The device effect belongs to the device context being invalidated, so it is freed
            // and the field nulled before the base runs.
            DisposableUtil.Free(ref motionBlurEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // Kernel type and alpha mode have no user property, so they are set once here; the
            // input is the environment's source image.
            motionBlurEffect = new PdnMotionBlurEffect(deviceContext);
            motionBlurEffect.Properties.Input.Set(Environment.SourceImage);
            motionBlurEffect.Properties.KernelType.SetValue(PdnMotionBlurKernelType.Gaussian);
            motionBlurEffect.Properties.AlphaMode.SetValue(PdnMotionBlurAlphaMode.Straight);
            return motionBlurEffect;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            var angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
            var distance = Token.GetProperty<DoubleProperty>(PropertyNames.Distance).Value;
            var centered = Token.GetProperty<BooleanProperty>(PropertyNames.Centered).Value;
            // The edge mode choice is stored as an object and is unboxed to the enum that the
            // choice property was created for.
            var edgeMode = (PdnMotionBlurEdgeMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.EdgeMode).Value!;

            // The null-forgiving operator relies on OnCreateOutput having run first; doubles are
            // narrowed to float, so the default distance 10 is passed as 10f.
            motionBlurEffect!.Properties.Angle.SetValue((float)angle);
            motionBlurEffect!.Properties.Distance.SetValue((float)distance);
            motionBlurEffect!.Properties.Centered.SetValue(centered);
            motionBlurEffect!.Properties.EdgeMode.SetValue(edgeMode);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
