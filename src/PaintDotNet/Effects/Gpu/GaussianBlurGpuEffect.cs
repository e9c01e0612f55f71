/*
 * Blurs the source image on the GPU through a chain of three device effects, with a gamma
 * adjustment applied before the blur and undone after it. OnCreateOutput builds the chain for a
 * device: the forward conversion reads the source image, the blur reads that conversion, and the
 * inverse conversion reads the blur and becomes the output. OnUpdateOutput then reads the token
 * and pushes the exponent, standard deviation and optimization into the three effects.
 * OnInvalidateDeviceResources frees all three, and the three fields are set only in
 * OnCreateOutput, so OnUpdateOutput relies on OnCreateOutput having run first.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;
using static PaintDotNet.Effects.Gpu.GaussianBlurGpuEffect;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Gaussian blur run in three steps on the GPU: convert to linear with a custom exponent, blur,
/// then convert back with the same exponent.
/// </summary>
internal sealed class GaussianBlurGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    /// <summary>
    /// The member names are the property keys shared by the token, the dialog controls and the
    /// lookups in OnUpdateOutput.
    /// </summary>
    private enum PropertyNames
    {
        Radius,
        GammaBoost,
        Quality,
    }

    /// <summary>
    /// The Radius maximum is the blur's largest standard deviation converted to a radius, so the
    /// top of the slider converts back to that limit in OnUpdateOutput. GammaBoost of -0.99..2.0
    /// keeps the exponent boost + 1 within 0.01..3.0, never zero or negative. Quality defaults to 3
    /// when DefaultQualityLevelGpu.Value is 1 and to 4 otherwise.
    /// </summary>
    protected override PropertyCollection OnCreatePropertyCollection()
    {
        List<Property> props =
            [
                new DoubleProperty(
                    PropertyNames.Radius,
                    defaultValue: 2.0,
                    0.0,
                    StandardDeviation.ToRadius(GaussianBlurEffect2.StandardDeviationMax)),

                new DoubleProperty(
                    PropertyNames.GammaBoost,
                    defaultValue: 0.0,
                    -0.99,
                    2.0),

                new Int32Property(
                    PropertyNames.Quality,
                    defaultValue: DefaultQualityLevelGpu.Value == 1 ? 3 : 4,
                    minValue: 1,
                    maxValue: 4),
            ];

        // No rules are passed, so the three properties are independent of each other.
        return new(props);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);

        configUI.SetPropertyControlValue(
            PropertyNames.Radius,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("BlurEffect.ConfigDialog.SliderLabel"));

        configUI.SetPropertyControlValue(
            PropertyNames.Radius,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        // Radius is a double, so one decimal place is shown on its slider.
        configUI.SetPropertyControlValue(
            PropertyNames.Radius,
            ControlInfoPropertyNames.DecimalPlaces,
            1);

        configUI.SetPropertyControlValue(
            PropertyNames.Radius,
            ControlInfoPropertyNames.SliderShowTickMarks,
            true);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("BlurEffect.ConfigDialog.GammaBoost.DisplayName"));

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.UpDownIncrement,
            0.01);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.SliderSmallChange,
            0.05);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.SliderLargeChange,
            0.2);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.SliderShowTickMarks,
            true);

        configUI.SetPropertyControlValue(
            PropertyNames.Quality,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("BlurEffect.ConfigDialog.Quality.Description"));

        configUI.SetPropertyControlValue(
            PropertyNames.Quality,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        return configUI;
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        // The non-linear working space is requested because the graph does its own gamma
        // conversion around the blur; premultiplied alpha matches the Premultiplied modes chosen
        // for each of the three steps below.
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
        base.OnInitializeRenderInfo(renderInfo);
    }

    /// <summary>
    /// The three chain links are created together in OnCreateOutput and freed together in
    /// OnInvalidateDeviceResources.
    /// </summary>
    private ConvertGammaEffect? gammaEffect;
    private GaussianBlurEffect2? blurEffect;
    private ConvertGammaEffect? invGammaEffect;

    /// <summary>
    /// All three links are freed, so the next OnCreateOutput builds a complete chain for the new
    /// device.
    /// </summary>
    protected override void OnInvalidateDeviceResources()
    {
        DisposableUtil.Free(ref gammaEffect);
        DisposableUtil.Free(ref blurEffect);
        DisposableUtil.Free(ref invGammaEffect);

        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        // Each effect takes the one before it as input, so they are created in chain order.
        gammaEffect = new(deviceContext);
        var gammaEffectInput = gammaEffect.Properties.Input;
        // Each input uses repeatRectMode so pixels read outside the image bounds repeat the edge
        // values.
        gammaEffectInput.Set(Environment.SourceImage, repeatRectMode: true);
        gammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);

        blurEffect = new(deviceContext);
        var blurEffectInput = blurEffect.Properties.Input;
        blurEffectInput.Set(gammaEffect, repeatRectMode: true);
        // A hard border means the blur does not sample beyond its input, so edges do not fade
        // toward transparent.
        blurEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
        blurEffect.Properties.AlphaMode.SetValue(GaussianBlurAlphaMode2.Premultiplied);

        invGammaEffect = new(deviceContext);
        var invGammaEffectInput = invGammaEffect.Properties.Input;
        invGammaEffectInput.Set(blurEffect, repeatRectMode: true);
        invGammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);

        // Returning the last link returns the whole chain, since it pulls through the blur and the
        // forward conversion.
        return invGammaEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(
        PropertyBasedEffectConfigToken? oldToken,
        PropertyBasedEffectConfigToken newToken)
    {
        // The tokens are not compared, so even a change that leaves the blur unchanged takes the
        // update path.
        return InspectTokenAction.RasterizeTemporaryAndUpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        // The null-forgiving reads rely on the token holding the properties built in
        // OnCreatePropertyCollection under these keys.
        double radiusPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.Radius)!.Value;
        double gammaBoostPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.GammaBoost)!.Value;
        int qualityPropValue = Token.GetProperty<Int32Property>(PropertyNames.Quality)!.Value;

        // The same exponent goes to the forward and inverse conversions so they cancel apart from
        // the blur; a boost of 0.5 gives 1.5 for both.
        float customExponent = (float)(gammaBoostPropValue + 1.0);

        {
            // The exponent ranges from 0.01 at a boost of -0.99 to 3.0 at a boost of 2.0; the
            // default boost of 0 gives 1.0.
            gammaEffect!.Properties.Mode.SetValue(ConvertGammaMode.ToLinear);
            gammaEffect.Properties.CustomExponent.SetValue(customExponent);

            // FromRadius is the inverse of the ToRadius used for the slider maximum, so radius and
            // standard deviation stay within the blur's limit.
            double stdDeviation = StandardDeviation.FromRadius(radiusPropValue);
            blurEffect!.Properties.StandardDeviation.SetValue((float)stdDeviation);

            // Quality 1..4 maps to optimization 0..3 of GaussianBlurOptimization2; the slider
            // range has to match the enum's values.
            var optimization = (GaussianBlurOptimization2)(qualityPropValue - 1);
            blurEffect.Properties.Optimization.SetValue(optimization);

            invGammaEffect!.Properties.Mode.SetValue(ConvertGammaMode.FromLinear);
            invGammaEffect.Properties.CustomExponent.SetValue(customExponent);
        }

        base.OnUpdateOutput(deviceContext);
    }
}
