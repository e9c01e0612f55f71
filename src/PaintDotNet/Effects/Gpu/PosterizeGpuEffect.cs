/*
 * Applies Direct2D's built-in posterize effect, setting a separate level count for red, green and
 * blue. The effect is created once per device in OnCreateOutput, with the source image as its
 * input and premultiplied alpha on both sides. OnUpdateOutput copies the three counts onto it on
 * every token change, so OnCreateOutput must have run first.
 */
using System.Collections.Generic;
using PaintDotNet.Direct2D1;
using PaintDotNet.PropertySystem;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Posterize over Direct2D's built-in posterize effect: the number of levels of the red, green
    /// and blue channels, each 2..16.
    /// </summary>
    [EffectCategory(EffectCategory.Adjustment)]
    internal sealed class PosterizeGpuEffect
        : InternalPropertyBasedGpuImageEffect
    {
        // D2D1_POSTERIZE_PROP_RED_VALUE_COUNT, _GREEN_, _BLUE_ (d2d1effects.h)
        private const int RedValueCount = 0;
        private const int GreenValueCount = 1;
        private const int BlueValueCount = 2;

        /// <summary>
        /// Null until OnCreateOutput; it is freed when device resources are invalidated.
        /// </summary>
        private IDeviceEffect? posterizeEffect;

        private enum PropertyNames
        {
            Red,
            Green,
            Blue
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
                new Int32Property(PropertyNames.Red, 16, 2, 16),
                new Int32Property(PropertyNames.Green, 16, 2, 16),
                new Int32Property(PropertyNames.Blue, 16, 2, 16),
            ];

            return new PropertyCollection(props);
        }

        protected override void OnInvalidateDeviceResources()
        {
            DisposableUtil.Free(ref this.posterizeEffect);
            base.OnInvalidateDeviceResources();
        }

        protected override IDeviceImage OnCreateOutput(IDeviceContext deviceContext)
        {
            this.posterizeEffect = deviceContext.CreateEffect(DeviceEffectIDs.Posterize);
            this.posterizeEffect.SetInput(0, Environment.SourceImage);
            return this.posterizeEffect;
        }

        protected override InspectTokenAction OnInspectTokenChanges(
            PropertyBasedEffectConfigToken? oldToken,
            PropertyBasedEffectConfigToken? newToken)
        {
            // Every change only updates the three counts; the effect is never rebuilt because of a
            // token change.
            return InspectTokenAction.UpdateOutput;
        }

        protected override void OnUpdateOutput(IDeviceContext deviceContext)
        {
            // The uint casts cannot wrap, because the property ranges keep every count at 2 or
            // more.
            this.posterizeEffect!.SetValue(RedValueCount, DeviceEffectPropertyType.UInt32, (uint)Token.GetProperty<Int32Property>(PropertyNames.Red).Value);
            this.posterizeEffect.SetValue(GreenValueCount, DeviceEffectPropertyType.UInt32, (uint)Token.GetProperty<Int32Property>(PropertyNames.Green).Value);
            this.posterizeEffect.SetValue(BlueValueCount, DeviceEffectPropertyType.UInt32, (uint)Token.GetProperty<Int32Property>(PropertyNames.Blue).Value);
            base.OnUpdateOutput(deviceContext);
        }
    }
}
