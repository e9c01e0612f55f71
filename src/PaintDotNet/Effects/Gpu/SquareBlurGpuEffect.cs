/*
 * Runs a GPU square blur through a three-node Direct2D graph. The source image is converted from
 * sRGB to linear with a user-set exponent, blurred, and then converted back with the same
 * exponent. OnCreateOutput builds the graph once and keeps the three nodes in fields.
 * OnUpdateOutput then writes the current Radius and GammaBoost into those nodes, so OnCreateOutput
 * must run first. OnInvalidateDeviceResources releases all three nodes together, because each one
 * is built against a device context.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using PaintDotNet;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using SquareBlurEffect = PaintDotNet.Direct2D1.Effects.SquareBlurEffect;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class SquareBlurGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        #region UI

        /// <summary>
        /// These keys name the two user properties; the same values also address their UI controls
        /// and the token lookups in OnUpdateOutput.
        /// </summary>
        private enum PropertyNames
        {
            Radius,
            GammaBoost,
        }

        #endregion

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Radius defaults to 6 in the range 0 to 300. GammaBoost defaults to 0 in the range
            // -0.99 to 2. OnUpdateOutput adds 1 to it, so the exponent sent to the graph runs from
            // 0.01 to 3 and is 1 by default. The lower bound of -0.99 keeps that exponent above
            // zero.
            return new PropertyCollection(
            [
                new DoubleProperty(PropertyNames.Radius, 6, 0, 300),
                new DoubleProperty(PropertyNames.GammaBoost, 0, -0.99, 2)
            ]);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = PropertyBasedGpuImageEffect.CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BlurEffect.ConfigDialog.SliderLabel"));            
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.SliderShowTickMarks, false);
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.SliderSmallChange, 1);
            configUI.SetPropertyControlValue(PropertyNames.Radius, ControlInfoPropertyNames.UseExponentialScale, true);

            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("BlurEffect.ConfigDialog.GammaBoost.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.SliderShowTickMarks, false);
            // GammaBoost is a double property, so it takes the Decimal_ step settings: 0.01 per
            // small slider step, 0.05 per large step and 0.2 per up-down click.
            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.Decimal_SliderSmallChange, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.Decimal_SliderLargeChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.Decimal_UpDownIncrement, 0.2);
            configUI.SetPropertyControlValue(PropertyNames.GammaBoost, ControlInfoPropertyNames.UseExponentialScale, true);            

            return configUI;
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // The non-linear working space is requested because the graph does its own gamma conversion
            // around the blur.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // Input and output are both premultiplied, which matches the premultiplied alpha mode
            // set on every node in OnCreateOutput.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;

            base.OnInitializeRenderInfo(renderInfo);
        }

        #region D2D1 Resource Management

        private ConvertGammaEffect? gammaEffect;
        private SquareBlurEffect? blurEffect;
        private ConvertGammaEffect? invGammaEffect;

        /// <summary>
        /// Frees the three graph nodes before the base class runs. They were created with a
        /// specific device context, so OnCreateOutput has to build them again before OnUpdateOutput
        /// can use them.
        /// </summary>
        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.gammaEffect);
            DisposableUtil.Free(ref this.blurEffect);
            DisposableUtil.Free(ref this.invGammaEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // Nothing stops us from creating and updating the full D2D1 effect
            // graph here in OnCreateOutput(). This wouldn't be very idiomatic
            // in a pure-D2D1 plugin though.

            gammaEffect = new ConvertGammaEffect(deviceContext);
            var gammaInput = gammaEffect.Properties.Input;
            // The first node reads the effect's source image, which is marked premultiplied to
            // agree with the input alpha mode from OnInitializeRenderInfo.
            gammaInput.Set(Environment.SourceImage!, isSourceAlphaPremultiplied: true);
            gammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);
            gammaEffect.Properties.Mode.SetValue(ConvertGammaMode.SrgbToLinear);

            blurEffect = new SquareBlurEffect(deviceContext);
            var blurInput = blurEffect.Properties.Input;
            blurInput.Set(gammaEffect, isSourceAlphaPremultiplied: true);
            blurEffect.Properties.BorderMode.SetValue(BorderMode.Hard);
            blurEffect.Properties.AlphaMode.SetValue(SquareBlurAlphaMode.Premultiplied);
            // radius will be set in OnUpdateOutput()

            invGammaEffect = new ConvertGammaEffect(deviceContext);
            var invGammaInput = invGammaEffect.Properties.Input;
            // Nodes are chained by input: the blur reads the forward conversion, and this node
            // reads the blur. Returning invGammaEffect therefore pulls the whole chain.
            invGammaInput.Set(blurEffect, isSourceAlphaPremultiplied: true);
            invGammaEffect.Properties.AlphaMode.SetValue(ConvertGammaAlphaMode.Premultiplied);
            invGammaEffect.Properties.Mode.SetValue(ConvertGammaMode.LinearToSrgb);
            // customExponent will be set in OnUpdateOutput()

            // Return the top-level effect, which is the ConvertGammaEffect (invGammaEffect)
            return invGammaEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Any change to either property is handled by updating the existing graph in place.
            // Neither setting changes the graph's shape, so nothing is rebuilt.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            var radius = Token.GetProperty<DoubleProperty>(PropertyNames.Radius).Value;
            // Adds 1 to the boost: a slider value of 0.5 gives an exponent of 1.5, and -0.99 gives
            // 0.01.
            var gammaBoost = (float)(Token.GetProperty<DoubleProperty>(PropertyNames.GammaBoost).Value + 1);

            gammaEffect!.Properties.CustomExponent.SetValue(gammaBoost); // "Exponent" we're boosting
            blurEffect!.Properties.Radius.SetValue((float)radius);
            // Both conversions get the same exponent, so the LinearToSrgb node pairs with the
            // SrgbToLinear node. With the default boost of 0, both get 1.
            invGammaEffect!.Properties.CustomExponent.SetValue(gammaBoost); // "InverseExponent" as we boost it then unboost it

            base.OnUpdateOutput(deviceContext);
        }

        #endregion
    }
}
