/*
 * Applies a GPU temperature and tint adjustment, listed in the Adjustment category and driven by
 * two sliders ranging -100..+100 around a neutral 0. The config UI paints each slider with a
 * three-color gradient whose middle stop is white, so the neutral center reads as no change. The
 * underlying effect is created on the device in OnCreateOutput and fed the source image. After
 * that it is only reconfigured from the token in OnUpdateOutput, with values scaled to -1..1, and
 * device invalidation frees it for recreation.
 */
using System;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using ComputeSharp;
using ComputeSharp.D2D1;
using CommunityToolkit.HighPerformance;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using ED = PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Effects.Gpu;

// Keep this class internal. we don't want to expose this in our assembly interface.
[EffectCategory(PaintDotNet.Effects.EffectCategory.Adjustment)]
internal sealed class TemperatureAndTintGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    private enum PropertyNames
    {
        Temperature,
        Tint,
    }

    private TemperatureAndTintEffect? temperatureTintEffect;

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Both values default to 0, the setting that leaves the image unchanged.
        return new PropertyCollection(
        [
            new Int32Property(PropertyNames.Temperature, 0, -100, +100),
            new Int32Property(PropertyNames.Tint, 0, -100, +100),
        ]);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);
        configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TemperatureAndTintEffect.Temperature.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.SliderSmallChangeVisible, false);
        // The gradient stops run from the slider's minimum to its maximum, with white in the
        // middle matching the 0 default.
        configUI.SetPropertyControlValue(PropertyNames.Temperature, ControlInfoPropertyNames.SliderColorsValue, new ColorBgra32[]
        {
            ColorBgra32.FromUInt32(0xff0080ff),
            (ColorBgra32)SrgbColors.White,
            ColorBgra32.FromUInt32(0xffff8000),
        });

        configUI.SetPropertyControlValue(PropertyNames.Tint, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("TemperatureAndTintEffect.Tint.DisplayName"));
        configUI.SetPropertyControlValue(PropertyNames.Tint, ControlInfoPropertyNames.SliderSmallChangeVisible, false);
        configUI.SetPropertyControlValue(PropertyNames.Tint, ControlInfoPropertyNames.SliderColorsValue, new ColorBgra32[]
        {
            ColorBgra32.FromUInt32(0xffff7fed),
            (ColorBgra32)SrgbColors.White,
            ColorBgra32.FromUInt32(0xff80ff80),
        });

        return configUI;
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        // The adjustment operates in the working color space; no alpha mode is set here.
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override void OnInvalidateDeviceResources()
    {
        // Releases the effect tied to the lost device. OnUpdateOutput dereferences it without a
        // null check, so OnCreateOutput must have run first.
        DisposableUtil.Free(ref this.temperatureTintEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        this.temperatureTintEffect = new TemperatureAndTintEffect(deviceContext);
        this.temperatureTintEffect.Properties.Input.Set(this.Environment.SourceImage);
        return this.temperatureTintEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // Slider changes never require a new effect instance, only new property values.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        int temperature = this.Token.GetProperty<Int32Property>(PropertyNames.Temperature).Value;
        int tint = this.Token.GetProperty<Int32Property>(PropertyNames.Tint).Value;

        // Integer slider values become fractions: 100 gives 1.0f, -35 gives -0.35f and 0 gives 0f.
        // Dividing by 100.0 rather than 100 avoids integer division, which would truncate every
        // value except ±100 to 0.
        this.temperatureTintEffect!.Properties.Temperature.Value = (float)(temperature / 100.0);
        this.temperatureTintEffect!.Properties.Tint.Value = (float)(tint / 100.0);

        base.OnUpdateOutput(deviceContext);
    }
}
