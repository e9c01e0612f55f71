/*
 * Wraps a Direct2D edge-detection effect as a configurable GPU effect. OnCreatePropertyCollection
 * defines four settings and OnCreateConfigUI labels their controls. OnCreateOutput builds one
 * EdgeDetectionEffect fed by the source image, and on every token change OnUpdateOutput reads the
 * four values from Token and writes them onto that same instance. The edgeDetectionEffect field is
 * the only state these methods share: OnCreateOutput sets it and OnInvalidateDeviceResources
 * releases it, so OnCreateOutput must run before any OnUpdateOutput call.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Effects.Gpu
{
    internal sealed class EdgeDetectGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Strength,
            BlurRadius,
            Algorithm,
            OverlayEdges,
        }

        /// <summary>
        /// Null until OnCreateOutput runs, and released again when device resources are
        /// invalidated. OnUpdateOutput dereferences it with the null-forgiving operator, so it
        /// depends on that call order.
        /// </summary>
        private PaintDotNet.Direct2D1.Effects.EdgeDetectionEffect? edgeDetectionEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Uses the working color space, not the linear form the exposure effect asks for.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;

            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Strength runs from 0 to 1 (default 0.5) and BlurRadius from 0 to 10 (default 0).
            // Algorithm offers the EdgeDetectionMode values with Sobel preselected, and
            // OverlayEdges starts off.
            List<Property> props =
            [
                new DoubleProperty(PropertyNames.Strength,           0.5, 0, 1),
                new DoubleProperty(PropertyNames.BlurRadius,         0.0, 0, 10),
                StaticListChoiceProperty.CreateForEnum(PropertyNames.Algorithm, EdgeDetectionMode.Sobel),
                new BooleanProperty(PropertyNames.OverlayEdges,      false),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("EdgeDetectEffect.Strength.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.UseExponentialScale, false);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.SliderSmallChange, 0.01);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.SliderLargeChange, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Strength, ControlInfoPropertyNames.UpDownIncrement, 0.2);

            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("EdgeDetectEffect.BlurRadius.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.UseExponentialScale, false);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.ShowUpDown, true);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.SliderSmallChange, 1.0);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.SliderLargeChange, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.BlurRadius, ControlInfoPropertyNames.UpDownIncrement, 1.0);

            // Algorithm and OverlayEdges carry their localized text in Description with an empty
            // DisplayName; Algorithm also hides its header label.
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.Description, PdnResources.GetString("EdgeDetectEffect.Algorithm.DisplayName"));
            configUI.SetPropertyControlValue(PropertyNames.Algorithm, ControlInfoPropertyNames.ShowHeaderLabel, false);

            PropertyControlInfo pci = configUI.FindControlForPropertyName(PropertyNames.Algorithm).NotNull("configUI.FindControlForPropertyName(PropertyNames.Algorithm)");
            // Only Sobel and Prewitt are given localized value labels here.
            pci.SetValueDisplayName(EdgeDetectionMode.Sobel, PdnResources.GetString("EdgeDetectEffect.Algorithm.Sobel.DisplayName"));
            pci.SetValueDisplayName(EdgeDetectionMode.Prewitt, PdnResources.GetString("EdgeDetectEffect.Algorithm.Prewitt.DisplayName"));

            configUI.SetPropertyControlValue(PropertyNames.OverlayEdges, ControlInfoPropertyNames.DisplayName, string.Empty);
            configUI.SetPropertyControlValue(PropertyNames.OverlayEdges, ControlInfoPropertyNames.Description, PdnResources.GetString("EdgeDetectEffect.OverlayEdges.DisplayName"));

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            // Releases the effect built for the old device context. OnCreateOutput must build a
            // new one before OnUpdateOutput touches the field again.
            DisposableUtil.Free(ref this.edgeDetectionEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            // The source image and premultiplied alpha mode are set once here; only the four
            // token-driven properties change afterwards.
            this.edgeDetectionEffect = new PaintDotNet.Direct2D1.Effects.EdgeDetectionEffect(deviceContext)
            {
                Properties =
                {
                    Input = { Value = Environment.SourceImage },
                    AlphaMode = { Value = PaintDotNet.Direct2D.AlphaMode.Premultiplied },
                }
            };

            return this.edgeDetectionEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Returns UpdateOutput for every change, whatever differs between oldToken and
            // newToken, so OnUpdateOutput handles all four settings.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double strength   = Token.GetProperty<DoubleProperty>       (PropertyNames.Strength).Value;
            double blurRadius = Token.GetProperty<DoubleProperty>       (PropertyNames.BlurRadius).Value;
            // The choice property holds its value as an object, cast back to the EdgeDetectionMode
            // value that CreateForEnum listed.
            var algorithm     = (EdgeDetectionMode)Token.GetProperty<StaticListChoiceProperty>(PropertyNames.Algorithm).Value;
            bool overlayEdges = Token.GetProperty<BooleanProperty>      (PropertyNames.OverlayEdges).Value;

            // The Direct2D properties take float, so the doubles are narrowed: a Strength of 0.5
            // arrives as 0.5f and a BlurRadius of 10 as 10f.
            this.edgeDetectionEffect!.Properties.Strength      .SetValue((float)strength);
            this.edgeDetectionEffect!.Properties.BlurRadius    .SetValue((float)blurRadius);
            this.edgeDetectionEffect!.Properties.Mode          .SetValue(algorithm);
            this.edgeDetectionEffect!.Properties.OverlayEdges  .SetValue(overlayEdges);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
