/*
 * Wraps PdnEmbossEffect as a GPU effect with a single angle setting. OnCreateOutput builds the
 * effect on the source image, and OnUpdateOutput copies the token's Angle onto it after every
 * change. The embossEffect field links the two and is released when device resources are
 * invalidated, so the effect must be created before it is updated.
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
    internal sealed class EmbossGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        private enum PropertyNames
        {
            Angle,
        }

        private PdnEmbossEffect? embossEffect;

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            // Input and output are declared as straight, not premultiplied, alpha. Keep these in
            // step with the Straight AlphaMode given to the emboss effect in OnCreateOutput.
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Straight;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Straight;

            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new DoubleProperty(PropertyNames.Angle,    0, 0, 360),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);

            configUI.SetPropertyControlValue(PropertyNames.Angle, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("AngleChooserConfigDialog.AngleHeader.Text"));
            configUI.SetPropertyControlType (PropertyNames.Angle, PropertyControlType.AngleChooser);

            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.embossEffect);

            base.OnInvalidateDeviceResources();
        }

        protected override InspectTokenAction OnInspectTokenChanges(PropertyBasedEffectConfigToken oldToken, PropertyBasedEffectConfigToken newToken)
        {
            // Every token change, whatever it is, is answered by OnUpdateOutput rewriting Angle on
            // the existing effect.
            return InspectTokenAction.UpdateOutput;
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.embossEffect = new PdnEmbossEffect(deviceContext)
            {
                Properties =
                {
                    Input = { Value = Environment.SourceImage },
                    AlphaMode = { Value = PdnEmbossAlphaMode.Straight },
                }
            };

            return this.embossEffect;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            double angle = Token.GetProperty<DoubleProperty>(PropertyNames.Angle).Value;

            // Narrowed to float for the Direct2D property; the null-forgiving operator assumes
            // OnCreateOutput has already assigned the field.
            embossEffect!.Properties.Angle.SetValue((float)angle);

            base.OnUpdateOutput(deviceContext);
        }
    }
}
