/*
 * Applies an ordered dither through a PdnOrderedDitherEffect device effect, with matrix, levels,
 * strength and seed as settings. The property collection adds a rule that makes the seed read-only
 * for matrices that don't use one. The config UI turns the seed into a randomize button and the
 * matrix into a localized drop-down. OnCreateOutput builds the device effect with the source image
 * as input and straight alpha, and OnUpdateOutput pushes the token's values onto it, turning
 * strength from a percentage into a fraction. OnInvalidateDeviceResources frees the device effect,
 * so OnCreateOutput must run again before the next update.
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
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Threading;
using IDeviceContext = PaintDotNet.Direct2D1.IDeviceContext;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class OrderedDitherGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Works in the plain working space rather than linear, unlike the oil-painting effect;
            // input and output alpha are straight, matching the dither effect's Straight AlphaMode.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            var properties = new List<Property>();
            // Defaults: Bayer8x8 matrix, 4 levels (2 to 32), strength 100 percent (0 to 100) and
            // seed 0 (0 to 255).
            properties.Add(StaticListChoiceProperty.CreateForEnum(PropertyNames.Matrix, PdnOrderedDitherMatrix.Bayer8x8));
            properties.Add(new Int32Property(PropertyNames.Levels, 4, 2, 32));
            properties.Add(new Int32Property(PropertyNames.Strength, 100, 0, 100));
            properties.Add(new Int32Property(PropertyNames.Seed, 0, 0, 255));

            var seedDisable = new List<(object, object)>();

            // Collects a (Matrix, kind) pair for each matrix kind whose UsesSeed is false; since
            // all enum values are walked, a newly added kind is checked too.
            foreach (PdnOrderedDitherMatrix kind in Enum.GetValues<PdnOrderedDitherMatrix>())
            {
                if (!kind.UsesSeed())
                {
                    seedDisable.Add((PropertyNames.Matrix, kind));
                }
            }

            var rules = new List<PropertyCollectionRule>();
            // Ties the seed's read-only state to the matrix, so the seed can't be edited while
            // Matrix holds any kind gathered in seedDisable.
            rules.Add(new ReadOnlyBoundToNameValuesRule(PropertyNames.Seed, false, seedDisable));

            return new PropertyCollection(properties, rules);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = PropertyBasedGpuImageEffect.CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Matrix, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Matrix, ControlInfoPropertyNames.Description, PdnResources.GetString("OrderedDitherEffect.Matrix.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Matrix, ControlInfoPropertyNames.ShowHeaderLine, false);

            var matrixPropertyControl = configUI.FindControlForPropertyName(PropertyNames.Matrix);
            // The matrix choice is forced to a drop-down, and each value that EnumLocalizer
            // returns for the matrix enum gets its localized name.
            matrixPropertyControl.ControlType.Value = PropertyControlType.DropDown;

            foreach (var localizedPair in EnumLocalizer.Create(typeof(PdnOrderedDitherMatrix)).GetLocalizedEnumValues())
            {
                matrixPropertyControl.SetValueDisplayName(localizedPair.EnumValue, localizedPair.LocalizedName);
            }

            // The seed is shown as a button labelled with the randomize text instead of a number
            // field, and it has no header name.
            configUI.SetPropertyControlType(PropertyNames.Seed, PropertyControlType.IncrementButton);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Seed, ControlInfoPropertyNames.ButtonText, PdnResources.GetString("OrderedDitherEffect.Randomize"));

            // Levels and strength both use linear sliders with localized names.
            configUI.SetPropertyControlValue(PropertyNames.Levels, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("OrderedDitherEffect.Levels.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Levels, ControlInfoPropertyNames.UseExponentialScale, false);

            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("OrderedDitherEffect.Strength.Text"));
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.UseExponentialScale, false);

            return configUI;
        }

        /// <summary>
        /// Keys for the four properties; their values come from declaration order, which differs
        /// from the order in which the properties are added.
        /// </summary>
        private enum PropertyNames
        {
            Matrix,
            Seed,
            Levels,
            Strength,
        }

        /// <summary>
        /// Set in OnCreateOutput and freed in OnInvalidateDeviceResources; it is null before the
        /// first output and after each release.
        /// </summary>
        private PdnOrderedDitherEffect? orderedDitherEffect;

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref orderedDitherEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            orderedDitherEffect = new PdnOrderedDitherEffect(deviceContext);
            orderedDitherEffect.Properties.Input.Set(Environment.SourceImage);
            orderedDitherEffect.Properties.AlphaMode.SetValue(PdnOrderedDitherAlphaMode.Straight);
            return orderedDitherEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken newToken)
        {
            // Every change, including the first one with a null oldToken, updates the existing
            // device effect through OnUpdateOutput.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // The matrix is read by casting the untyped property to StaticListChoiceProperty and
            // unboxing its value to the matrix enum.
            var matrixProperty = (StaticListChoiceProperty)Token.GetProperty(PropertyNames.Matrix);
            var matrix = (PdnOrderedDitherMatrix)matrixProperty.Value!;
            var levels = Token.GetProperty<Int32Property>(PropertyNames.Levels).Value;
            var strength = Token.GetProperty<Int32Property>(PropertyNames.Strength).Value;
            var seed = Token.GetProperty<Int32Property>(PropertyNames.Seed).Value;
            // The strength percentage becomes a 0 to 1 fraction: the default 100 gives 1.0f and 50
            // gives 0.5f.
            var fStrength = strength / 100.0f;

            orderedDitherEffect!.Properties.Matrix.SetValue(matrix);
            orderedDitherEffect!.Properties.Levels.SetValue(levels);
            orderedDitherEffect!.Properties.Strength.SetValue(fStrength);
            // The seed is limited to 0 to 255, so the cast to uint keeps its value; it is sent
            // even for matrices that don't use it.
            orderedDitherEffect!.Properties.Seed.SetValue((uint)seed);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
