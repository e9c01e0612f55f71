using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Bokeh (lens) blur run in three steps on the GPU, as the Gaussian blur is: convert to linear
/// with a custom exponent, average the disk of the radius, then convert back with the same
/// exponent. A larger exponent lets bright spots bloom into discs.
/// </summary>
internal sealed class BokehBlurGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    private enum PropertyNames
    {
        Radius,
        GammaBoost,
        Quality,
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        List<Property> props =
            [
                new DoubleProperty(
                    PropertyNames.Radius,
                    defaultValue: 25.0,
                    0.0,
                    BokehBlurEffect.RadiusMax),

                new DoubleProperty(
                    PropertyNames.GammaBoost,
                    defaultValue: 1.0,
                    -0.99,
                    2.0),

                new Int32Property(
                    PropertyNames.Quality,
                    defaultValue: 3,
                    minValue: BokehBlurEffect.QualityMin,
                    maxValue: BokehBlurEffect.QualityMax),
            ];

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
            ControlInfoPropertyNames.DecimalPlaces,
            1);

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("BlurEffect.ConfigDialog.GammaBoost.DisplayName"));

        configUI.SetPropertyControlValue(
            PropertyNames.GammaBoost,
            ControlInfoPropertyNames.UpDownIncrement,
            0.01);

        configUI.SetPropertyControlValue(
            PropertyNames.Quality,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("BlurEffect.ConfigDialog.Quality.Description"));

        return configUI;
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        // The non-linear working space is requested because the graph does its own gamma
        // conversion around the blur.
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
        base.OnInitializeRenderInfo(renderInfo);
    }

    private ConvertGammaEffect? gammaEffect;
    private BokehBlurEffect? blurEffect;
    private ConvertGammaEffect? invGammaEffect;

    protected override void OnInvalidateDeviceResources()
    {
        DisposableUtil.Free(ref gammaEffect);
        DisposableUtil.Free(ref blurEffect);
        DisposableUtil.Free(ref invGammaEffect);

        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        gammaEffect = new(deviceContext);
        gammaEffect.Properties.Input.Set(Environment.SourceImage, repeatRectMode: true);
        gammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);

        blurEffect = new(deviceContext);
        blurEffect.Properties.Input.Set(gammaEffect, repeatRectMode: true);
        // Edge pixels repeat, so the edges do not fade toward transparent.
        blurEffect.Properties.EdgeMode.SetValue(BokehBlurEdgeMode.Clamp);
        blurEffect.Properties.AlphaMode.SetValue(BokehBlurAlphaMode.Premultiplied);

        invGammaEffect = new(deviceContext);
        invGammaEffect.Properties.Input.Set(blurEffect, repeatRectMode: true);
        invGammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);

        return invGammaEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(
        PropertyBasedEffectConfigToken? oldToken,
        PropertyBasedEffectConfigToken newToken)
    {
        return InspectTokenAction.RasterizeTemporaryAndUpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        double radiusPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.Radius)!.Value;
        double gammaBoostPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.GammaBoost)!.Value;
        int qualityPropValue = Token.GetProperty<Int32Property>(PropertyNames.Quality)!.Value;

        float customExponent = (float)(gammaBoostPropValue + 1.0);

        gammaEffect!.Properties.Mode.SetValue(ConvertGammaMode.ToLinear);
        gammaEffect.Properties.CustomExponent.SetValue(customExponent);

        blurEffect!.Properties.Radius.SetValue((float)radiusPropValue);
        blurEffect.Properties.Quality.SetValue(qualityPropValue);

        invGammaEffect!.Properties.Mode.SetValue(ConvertGammaMode.FromLinear);
        invGammaEffect.Properties.CustomExponent.SetValue(customExponent);

        base.OnUpdateOutput(deviceContext);
    }
}
