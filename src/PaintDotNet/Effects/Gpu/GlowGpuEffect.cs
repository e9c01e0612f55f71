/*
 * Applies a GPU glow to the source image through one device effect. OnCreateOutput creates the
 * effect for a device and wires the source image to it with edge repetition; OnUpdateOutput reads
 * Glow, Brightness and Contrast from the token and sets them on the effect;
 * OnInvalidateDeviceResources frees it when the device goes away. The effect field is set only in
 * OnCreateOutput, so OnUpdateOutput relies on that call having run first.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using static PaintDotNet.Effects.Gpu.GlowGpuEffect;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Soft glow filter: a single PdnGlowEffect reads the source image, and the three dialog settings
/// are scaled into the ranges it expects.
/// </summary>
internal sealed class GlowGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    /// <summary>
    /// The member names are the property keys used by the token, the dialog controls and the reads
    /// in OnUpdateOutput.
    /// </summary>
    private enum PropertyNames
    {
        Glow,
        Brightness,
        Contrast,
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        // The glow uses the working color space, not linear, unlike the blur; input and output
        // alpha are straight.
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
        base.OnInitializeRenderInfo(renderInfo);
    }

    /// <summary>
    /// Glow is a double in 1..20 with a default of 6; Brightness and Contrast are integers in
    /// -100..100 so that dividing by 100 in OnUpdateOutput yields -1..1.
    /// </summary>
    protected override PropertyCollection OnCreatePropertyCollection()
    {
        List<Property> props =
            [
                new DoubleProperty(PropertyNames.Glow, defaultValue: 6.0, minValue: 1.0, maxValue: 20.0),

                new Int32Property(
                    PropertyNames.Brightness,
                    defaultValue: 10,
                    minValue: -100,
                    maxValue: +100),

                new Int32Property(
                    PropertyNames.Contrast,
                    defaultValue: 10,
                    minValue: -100,
                    maxValue: +100)
            ];

        return new(props);
    }

    /// <summary>
    /// Each slider gets a localized label and hides its up-down box.
    /// </summary>
    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);

        configUI.SetPropertyControlValue(
            PropertyNames.Glow,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("GlowEffect.Amount1.Name"));

        configUI.SetPropertyControlValue(
            PropertyNames.Glow,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        // Glow is the only double, so it alone shows one decimal place.
        configUI.SetPropertyControlValue(
            PropertyNames.Glow,
            ControlInfoPropertyNames.DecimalPlaces,
            1);

        configUI.SetPropertyControlValue(
            PropertyNames.Brightness,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("GlowEffect.Amount2.Name"));

        configUI.SetPropertyControlValue(
            PropertyNames.Brightness,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        configUI.SetPropertyControlValue(
            PropertyNames.Contrast,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("GlowEffect.Amount3.Name"));

        configUI.SetPropertyControlValue(
            PropertyNames.Contrast,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        return configUI;
    }

    /// <summary>
    /// Bound to one device; created in OnCreateOutput and freed in OnInvalidateDeviceResources.
    /// </summary>
    private PdnGlowEffect? glowEffect;

    protected override void OnInvalidateDeviceResources()
    {
        DisposableUtil.Free(ref glowEffect);

        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        glowEffect = new PdnGlowEffect(deviceContext);
        // repeatRectMode makes reads outside the source bounds repeat the edge pixels.
        glowEffect.Properties.Input.Set(Environment.SourceImage, repeatRectMode: true);
        // Straight alpha is set on the glow effect itself, matching the straight input and output
        // declared in the render info.
        glowEffect.Properties.AlphaMode.SetValue(PdnGlowAlphaMode.Straight);

        return glowEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(
        PropertyBasedEffectConfigToken? oldToken,
        PropertyBasedEffectConfigToken newToken)
    {
        // Every token change renders a temporary preview and then pushes the new values, rather
        // than rebuilding the effect.
        return InspectTokenAction.RasterizeTemporaryAndUpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        // The three values are read fresh from the token on each update.
        double glowPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.Glow)!.Value;
        int brightnessPropValue = Token.GetProperty<Int32Property>(PropertyNames.Brightness)!.Value;
        int contrastPropValue = Token.GetProperty<Int32Property>(PropertyNames.Contrast)!.Value;

        // Glow is only narrowed to float, not rescaled, so the default 6.0 reaches the effect as
        // 6.0f.
        glowEffect!.Properties.Glow.SetValue((float)glowPropValue);
        // Brightness and contrast of -100..100 become -1.0..1.0; for example the default 10
        // becomes 0.1.
        glowEffect.Properties.Brightness.SetValue(brightnessPropValue / 100.0f);
        // Contrast is scaled the same way; -100 becomes -1.0.
        glowEffect.Properties.Contrast.SetValue(contrastPropValue / 100.0f);

        base.OnUpdateOutput(deviceContext);
    }
}
