/*
 * Wraps a Direct2D straighten effect as a configurable image effect. A property collection defines
 * an angle and a sampling mode, and the config UI turns them into an angle chooser and a localized
 * drop-down. The device-bound effect is built once per device in OnCreateOutput, then only
 * reconfigured from the token in OnUpdateOutput. Device loss frees the effect, so the next
 * OnCreateOutput rebuilds it against the new context.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using ED = PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

// Keep this class internal. we don't want to expose this in our assembly interface.
internal sealed class StraightenGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    private enum PropertyNames
    {
        Angle,
        Sampling,
    }

    private StraightenEffect? straightenEffect;

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Angle defaults to 0 within -45..+45 degrees. The sampling list's default index 0 selects
        // Cubic, its first entry.
        List<Property> props = 
        [
            new DoubleProperty(PropertyNames.Angle, 0, -45, +45),
            new StaticListChoiceProperty(PropertyNames.Sampling, [StraightenScaleMode.Cubic, StraightenScaleMode.Linear, StraightenScaleMode.NearestNeighbor], 0),
        ];

        return new PropertyCollection(props);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);
        configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("StraightenEffect.Angle.DisplayName"));
        configUI.SetPropertyControlType(PropertyNames.Angle, PropertyControlType.AngleChooser);

        PropertyControlInfo samplingControl = configUI.FindControlForPropertyName(PropertyNames.Sampling).NotNull();
        samplingControl.ControlType.Value = PropertyControlType.DropDown;
        // The drop-down gets no display name of its own; the sampling label is shown through the
        // Description value instead.
        samplingControl.ControlProperties[ControlInfoPropertyNames.DisplayName].NotNull().Value = string.Empty;
        samplingControl.ControlProperties[ControlInfoPropertyNames.Description].NotNull().Value = PdnResources.GetString("StraightenEffect.Sampling.DisplayName");
        samplingControl.ControlProperties[ControlInfoPropertyNames.Multiline].NotNull().Value = false;

        // Each sampling choice is labeled with its localized enum name rather than the raw
        // identifier.
        var samplingLocalizer = EnumLocalizer.Create(typeof(StraightenScaleMode));
        var samplingChoices = samplingLocalizer.GetLocalizedEnumValues();

        foreach (var samplingChoice in samplingChoices)
        {
            samplingControl.SetValueDisplayName(samplingChoice.EnumValue, samplingChoice.LocalizedName);
        }

        return configUI;
    }

    protected override void OnInvalidateDeviceResources()
    {
        // Frees and nulls the device-bound effect; OnCreateOutput must recreate it before
        // OnUpdateOutput can use it again.
        DisposableUtil.Free(ref this.straightenEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        this.straightenEffect = new StraightenEffect(deviceContext);

        this.straightenEffect.Properties.Input.Set(this.Environment.SourceImage);
        // MaintainSize is set once here because it does not depend on the token.
        this.straightenEffect.Properties.MaintainSize.Value = true;

        return this.straightenEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // Every token change only reconfigures the existing effect; the output is never rebuilt
        // for a new angle or mode.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        double angleDegrees = this.Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;
        StraightenScaleMode scaleMode = (StraightenScaleMode)(this.Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Sampling).Value!);

        // The UI angle is negated before it reaches the effect, so 10 degrees becomes -10f. The
        // clamp keeps the value within -45..45, the same range the property already allows.
        this.straightenEffect!.Properties.Angle.Value = Math.Clamp((float)-angleDegrees, -45f, 45f);
        this.straightenEffect!.Properties.ScaleMode.Value = scaleMode;

        base.OnUpdateOutput(deviceContext);
    }
}
