/*
 * Shows the pencil sketch kernel as a user effect with two integer settings. The kernel is built
 * once per device in OnCreateOutput and fed the source image with premultiplied alpha, matching
 * the render info. Every token change calls OnUpdateOutput, which passes the settings on, so
 * OnCreateOutput must have run first. Freeing the kernel when device resources are invalidated
 * leaves the next OnCreateOutput to build a new one.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Resources;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Pencil sketch over PdnPencilSketchEffect: the pencil tip size (1..20) and the colour range
    /// (-20..20, which the kernel takes as -0.2..0.2).
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class PencilSketchGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        /// <summary>
        /// Null until OnCreateOutput; it is reset to null when device resources are invalidated.
        /// </summary>
        private PdnPencilSketchEffect? pencilSketchEffect;

        private enum PropertyNames
        {
            PencilTipSize,
            ColorRange
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            // Premultiplied input and output here match the kernel's AlphaMode set in
            // OnCreateOutput, so no conversion is needed between them.
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Tip size 1 to 20 (default 2) and colour range -20 to 20 (default 0), both whole
            // numbers.
            List<Property> props =
            [
                new Int32Property(PropertyNames.PencilTipSize, 2, 1, 20),
                new Int32Property(PropertyNames.ColorRange, 0, -20, 20),
            ];

            return new PropertyCollection(props);
        }

        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            var configUI = CreateDefaultConfigUI(props);
            configUI.SetPropertyControlValue(PropertyNames.PencilTipSize, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PencilSketchEffect.ConfigDialog.PencilTipSizeLabel"));
            configUI.SetPropertyControlValue(PropertyNames.ColorRange, ControlInfoPropertyNames.DisplayName, PdnResources.GetString("PencilSketchEffect.ConfigDialog.RangeLabel"));
            return configUI;
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.pencilSketchEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.pencilSketchEffect = new PdnPencilSketchEffect(deviceContext);
            this.pencilSketchEffect.Properties.Input.Set(Environment.SourceImage);
            // This has to agree with the premultiplied alpha modes declared in
            // OnInitializeRenderInfo.
            this.pencilSketchEffect.Properties.AlphaMode.SetValue(PdnPencilSketchAlphaMode.Premultiplied);
            return this.pencilSketchEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every change only updates the settings; the kernel itself is never rebuilt because
            // of a token change.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            float pencilTipSize = Token.GetProperty<Int32Property>(PropertyNames.PencilTipSize).Value;
            // Dividing by 100 maps the slider's -20..20 onto -0.2..0.2; for example, 15 becomes
            // 0.15.
            float colorRange = Token.GetProperty<Int32Property>(PropertyNames.ColorRange).Value / 100.0f;
            this.pencilSketchEffect!.Properties.PencilTipSize.SetValue(pencilTipSize);
            this.pencilSketchEffect.Properties.ColorRange.SetValue(colorRange);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
