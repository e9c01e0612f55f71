/*
 * Builds a frosted-glass GPU effect: it declares five tunable properties with fixed ranges and a
 * min/max rule, shapes their dialog controls, and wraps a PdnFrostedGlassEffect Direct2D effect
 * that does the rendering. OnCreateOutput builds the wrapped effect on the device context, feeds
 * it the source image and the instance seed, and returns it as the output. OnUpdateOutput then
 * copies each token value into the wrapped effect's properties, so it must run after
 * OnCreateOutput. OnInvalidateDeviceResources releases the wrapped effect so the next
 * OnCreateOutput builds a new one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.Numerics;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;
using static PaintDotNet.Effects.Gpu.FrostedGlassGpuEffect;

namespace PaintDotNet.Effects.Gpu;

internal sealed class FrostedGlassGpuEffect
    : InternalPropertyBasedGpuImageEffect
{
    /// <summary>
    /// These members are the keys for the property collection, the dialog settings and the token
    /// lookups, so all three must use the same member.
    /// </summary>
    private enum PropertyNames
    {
        MaxScatterRadius,
        MinScatterRadius,
        DiffusionExponent,
        Smoothness,
        Seed
    }

    protected override PropertyCollection OnCreatePropertyCollection()
    {
        // Ranges: both radii 0 to 500, exponent 0.01 to 3 (never zero), Smoothness 1 to 8, Seed 0
        // to 255.
        List<Property> props =
            [
                new DoubleProperty(
                    PropertyNames.MaxScatterRadius,
                    defaultValue: 3.0,
                    minValue: 0.0,
                    maxValue: 500.0),

                new DoubleProperty(
                    PropertyNames.MinScatterRadius,
                    defaultValue: 0.0,
                    minValue: 0.0,
                    maxValue: 500.0),

                new DoubleProperty(
                    PropertyNames.DiffusionExponent,
                    defaultValue: 1.0,
                    minValue: 0.01,
                    maxValue: 3.0),

                new Int32Property(
                    PropertyNames.Smoothness,
                    defaultValue: 2,
                    minValue: 1,
                    maxValue: 8),

                new Int32Property(
                    PropertyNames.Seed,
                    defaultValue: 0,
                    minValue: 0,
                    maxValue: 255)
            ];

        // Pairs the two radius properties as a min/max pair, with the min property given first and
        // the max second.
        List<PropertyCollectionRule> rules =
            [
                new SoftMutuallyBoundMinMaxRule<double, DoubleProperty>(
                    PropertyNames.MinScatterRadius,
                    PropertyNames.MaxScatterRadius)
            ];

        return new PropertyCollection(props, rules);
    }

    protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
    {
        // Starts from the default controls and then overrides display names and control options
        // for each property.
        ControlInfo configUI = CreateDefaultConfigUI(props);

        configUI.SetPropertyControlValue(
            PropertyNames.MaxScatterRadius,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("FrostedGlassEffect.ConfigDialog.MaxScatterRadius.DisplayName"));

        // Hides the numeric up/down box, so this value is set with the slider alone.
        configUI.SetPropertyControlValue(
            PropertyNames.MaxScatterRadius,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        configUI.SetPropertyControlValue(
            PropertyNames.MaxScatterRadius,
            ControlInfoPropertyNames.SliderShowTickMarks,
            true);

        configUI.SetPropertyControlValue(
            PropertyNames.MinScatterRadius,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("FrostedGlassEffect.ConfigDialog.MinScatterRadius.DisplayName"));

        configUI.SetPropertyControlValue(
            PropertyNames.MinScatterRadius,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        configUI.SetPropertyControlValue(
            PropertyNames.MinScatterRadius,
            ControlInfoPropertyNames.SliderShowTickMarks,
            true);

        configUI.SetPropertyControlValue(
            PropertyNames.DiffusionExponent,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("FrostedGlassEffect.ConfigDialog.DiffusionExponent.DisplayName"));

        configUI.SetPropertyControlValue(
            PropertyNames.DiffusionExponent,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        configUI.SetPropertyControlValue(
            PropertyNames.DiffusionExponent,
            ControlInfoPropertyNames.UpDownIncrement,
            0.01);

        // Slider steps of 0.05 and 0.2 across the 0.01 to 3 range give about 60 and 15 steps.
        configUI.SetPropertyControlValue(
            PropertyNames.DiffusionExponent,
            ControlInfoPropertyNames.SliderSmallChange,
            0.05);

        configUI.SetPropertyControlValue(
            PropertyNames.DiffusionExponent,
            ControlInfoPropertyNames.SliderLargeChange,
            0.2);

        // Smoothness is labelled with the sample-count string, and OnUpdateOutput passes its value
        // to the Quality property.
        configUI.SetPropertyControlValue(
            PropertyNames.Smoothness,
            ControlInfoPropertyNames.DisplayName,
            PdnResources.GetString("FrostedGlassEffect.ConfigDialog.NumSamples.DisplayName"));

        configUI.SetPropertyControlValue(
            PropertyNames.Smoothness,
            ControlInfoPropertyNames.ShowUpDownControl,
            false);

        // Seed is shown as an entropy control with an empty display name, and its description
        // carries the randomize button text.
        configUI.SetPropertyControlType(
            PropertyNames.Seed,
            PropertyControlType.EntropyControl);

        configUI.SetPropertyControlValue(
            PropertyNames.Seed,
            ControlInfoPropertyNames.DisplayName,
            string.Empty);

        configUI.SetPropertyControlValue(
            PropertyNames.Seed,
            ControlInfoPropertyNames.Description,
            PdnResources.GetString("FrostedGlassEffect.ConfigDialog.Randomize.ButtonText"));

        return configUI;
    }

    /// <summary>
    /// Passed to SeedInstance only when the output is created, unlike the Seed property, which is
    /// pushed on every update.
    /// </summary>
    private byte instanceSeed;
    /// <summary>
    /// Null until OnCreateOutput runs, and released again when device resources are invalidated.
    /// </summary>
    private PdnFrostedGlassEffect? frostedGlassEffect;

    protected override void OnInvalidateDeviceResources()
    {
        // Releases the effect before the base cleanup, so no wrapped effect from the old device is
        // left in use.
        DisposableUtil.Free(ref frostedGlassEffect);

        base.OnInvalidateDeviceResources();
    }

    protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
    {
        // The effect is bound to this device context, so it is rebuilt for each new context rather
        // than reused.
        frostedGlassEffect = new PdnFrostedGlassEffect(deviceContext);
        frostedGlassEffect.Properties.Input.Set(Environment.SourceImage);
        frostedGlassEffect.Properties.SeedInstance.SetValue(instanceSeed);
        return frostedGlassEffect;
    }

    protected override InspectTokenAction OnInspectTokenChanges(
        PropertyBasedEffectConfigToken? oldToken,
        PropertyBasedEffectConfigToken newToken)
    {
        // Every token change gets the same action, whichever property changed, so each edit
        // rasterizes a temporary result and calls OnUpdateOutput.
        return InspectTokenAction.RasterizeTemporaryAndUpdateOutput;
    }

    protected override void OnUpdateOutput(IDeviceContext deviceContext)
    {
        // The null-forgiving reads depend on OnCreatePropertyCollection defining all five
        // properties.
        double minScatterRadiusPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.MinScatterRadius)!.Value;
        double maxScatterRadiusPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.MaxScatterRadius)!.Value;
        double diffusionExponentPropValue = Token.GetProperty<DoubleProperty>(PropertyNames.DiffusionExponent)!.Value;
        int smoothnessPropValue = Token.GetProperty<Int32Property>(PropertyNames.Smoothness)!.Value;
        int seedPropValue = Token.GetProperty<Int32Property>(PropertyNames.Seed)!.Value;

        // The dereference expects OnCreateOutput to have run first. The doubles are narrowed to
        // float, so a default radius of 3.0 becomes 3f.
        frostedGlassEffect!.Properties.MinScatterRadius.SetValue((float)minScatterRadiusPropValue);
        frostedGlassEffect.Properties.MaxScatterRadius.SetValue((float)maxScatterRadiusPropValue);
        frostedGlassEffect.Properties.DiffusionExponent.SetValue((float)diffusionExponentPropValue);
        frostedGlassEffect.Properties.Quality.SetValue(smoothnessPropValue);
        frostedGlassEffect.Properties.Seed.SetValue(seedPropValue);

        // The base call comes after all five values are set, so it sees the finished
        // configuration.
        base.OnUpdateOutput(deviceContext);
    }
}
