/*
 * Runs a GPU surface blur whose radius and threshold come from two integer sliders. The blur
 * effect is built on the current device in OnCreateOutput, and its properties are refreshed from
 * the token in OnUpdateOutput. Rendering uses the working color space with straight
 * (unpremultiplied) alpha on both input and output, and the blur effect is given the same alpha
 * mode. Device loss frees the effect so it is recreated on the next device.
 */
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using ED = PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Effects.Gpu;

// Keep this class internal. we don't want to expose this in our assembly interface.
internal sealed class SurfaceBlurGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    private enum PropertyNames
    {
        Radius,
        Threshold,
    }

    private PdnSurfaceBlurEffect? surfaceBlurEffect;

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Radius ranges 1..50 (default 6) and threshold 1..100 (default 15), both as whole
        // numbers.
        return new PropertyCollection(
        [
            new Int32Property(PropertyNames.Radius, 6, 1, 50),
            new Int32Property(PropertyNames.Threshold, 15, 1, 100),
        ]);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        ControlInfo configUI = CreateDefaultConfigUI(props);
        configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SurfaceBlurEffect.ConfigDialog.RadiusLabel"));
        configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.SliderSmallChangeVisible, false);

        configUI.SetPropertyControlValue(PropertyNames.Threshold, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("SurfaceBlurEffect.ConfigDialog.ThresholdLabel"));
        configUI.SetPropertyControlValue(PropertyNames.Threshold, ControlInfoPropertyNames.SliderSmallChangeVisible, false);

        return configUI;
    }

    protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
    {
        // Straight alpha on both sides means the source reaches the blur without
        // premultiplication. That is why the blur effect's AlphaMode is also set to Straight in
        // OnCreateOutput.
        renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;

        renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
        renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;

        base.OnInitializeRenderInfo(renderInfo);
    }

    protected override void OnInvalidateDeviceResources()
    {
        // Releases the blur effect tied to the lost device. OnCreateOutput must run again before
        // OnUpdateOutput dereferences it.
        DisposableUtil.Free(ref this.surfaceBlurEffect);
        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        this.surfaceBlurEffect = new PdnSurfaceBlurEffect(deviceContext);
        this.surfaceBlurEffect.Properties.Input.Set(this.Environment.SourceImage);

        // Must agree with the InputAlphaMode and OutputAlphaMode set in OnInitializeRenderInfo.
        this.surfaceBlurEffect.Properties.AlphaMode.Value = PdnSurfaceBlurAlphaMode.Straight;

        return this.surfaceBlurEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken? oldToken, PropertyBasedEffectConfigToken newToken)
    {
        // No token change needs a new effect; radius and threshold are simply written to the
        // existing one.
        return InspectTokenAction.UpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        int radius = this.Token.GetProperty<Int32Property>(PropertyNames.Radius).Value;

        // The /100 represent the value percentage of threshold
        int threshold = this.Token.GetProperty<Int32Property>(PropertyNames.Threshold).Value;

        this.surfaceBlurEffect!.Properties.Radius.Value = radius;
        // Example: the default threshold 15 becomes 0.15f, and the full range 1..100 maps to
        // 0.01..1.0.
        this.surfaceBlurEffect!.Properties.Threshold.Value = (float)threshold / 100;

        base.OnUpdateOutput(deviceContext);
    }
}
