/*
 * Wraps Direct2D's vignette node, which is made once per device with its colour fixed to opaque
 * black. Token changes only update the node: OnUpdateOutput turns the Radius and Density
 * percentages into the node's transition size and strength as fractions. The node is freed when
 * device resources are invalidated and made again by OnCreateOutput.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Vignette over Direct2D's built-in vignette effect: the edges fade to black over a transition
    /// (0..100 percent of the image) with a strength (0..100 percent).
    /// </summary>
    [EffectCategory(EffectCategory.Effect)]
    internal sealed class VignetteGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // D2D1_VIGNETTE_PROP_COLOR, _TRANSITION_SIZE, _STRENGTH (d2d1effects.h)
        private const int VignetteColor = 0;
        private const int VignetteTransitionSize = 1;
        private const int VignetteStrength = 2;

        /// <summary>
        /// Set only in OnCreateOutput; OnUpdateOutput assumes it already exists.
        /// </summary>
        private IDeviceEffect? vignetteEffect;

        private enum PropertyNames
        {
            Radius,
            Density
        }

        protected override void OnInitializeRenderInfo(IGpuImageEffectRenderInfo renderInfo)
        {
            renderInfo.ColorContext = GpuEffectColorContext.WorkingSpace;
            renderInfo.InputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            renderInfo.OutputAlphaMode = GpuEffectAlphaMode.Premultiplied;
            base.OnInitializeRenderInfo(renderInfo);
        }

        protected override PropertyCollection OnCreatePropertyCollection()
        {
            List<Property> props =
            [
                new Int32Property(PropertyNames.Radius, 50, 0, 100),
                new Int32Property(PropertyNames.Density, 100, 0, 100),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.vignetteEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.vignetteEffect = deviceContext.CreateEffect(DeviceEffectIDs.Vignette);
            this.vignetteEffect.SetInput(0, Environment.SourceImage);
            // The colour never depends on the token, so it is set once here. Alpha 1 makes the
            // edges fade toward opaque black.
            this.vignetteEffect.SetValue(VignetteColor, DeviceEffectPropertyType.Vector4, new Vector4Float(0, 0, 0, 1));
            return this.vignetteEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // The node is reused; a change only rewrites its two values.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // Radius drives the transition size and Density drives the strength, each mapped from
            // percent to a 0..1 fraction. The defaults 50 and 100 give 0.5 and 1.0.
            float transitionSize = Token.GetProperty<Int32Property>(PropertyNames.Radius).Value / 100.0f;
            float strength = Token.GetProperty<Int32Property>(PropertyNames.Density).Value / 100.0f;
            this.vignetteEffect!.SetValue(VignetteTransitionSize, DeviceEffectPropertyType.Float, transitionSize);
            this.vignetteEffect.SetValue(VignetteStrength, DeviceEffectPropertyType.Float, strength);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
