/*
 * Wraps the HDR tone map effect as a device effect whose nested Props class reaches its one input
 * and three properties by index. The short constructor binds the default built-in catalog. The
 * long one chains to it and then sets the input, the input and output maximum luminance, and the
 * display mode through the accessors.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed partial class HdrToneMapEffect
        : DeviceEffect<HdrToneMapEffect.Props>
    {
        public HdrToneMapEffect(IDeviceEffectFactory factory)
            : this(factory, BuiltInEffectCatalog.Default)
        {
        }

        public HdrToneMapEffect(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            float inputMaxLuminance,
            float outputMaxLuminance,
            HdrToneMapDisplayMode displayMode)
            : this(factory)
        {
            Properties.Input.Set(input, true);
            Properties.InputMaxLuminance.SetValue(in inputMaxLuminance);
            Properties.OutputMaxLuminance.SetValue(in outputMaxLuminance);
            Properties.DisplayMode.SetValue(in displayMode);
        }

        public sealed class Props : DeviceEffectProperties
        {
            protected override DeviceEffectID ClassID => DeviceEffectIDs.HdrToneMap;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The indices 0, 1 and 2 follow the native effect's property order: input max
            /// luminance, output max luminance, then display mode.
            /// </summary>
            public EffectPropertyAccessor<float> InputMaxLuminance => CreateFloatPropertyAccessor(0);

            public EffectPropertyAccessor<float> OutputMaxLuminance => CreateFloatPropertyAccessor(1);

            public EffectPropertyAccessor<HdrToneMapDisplayMode> DisplayMode => CreateEnumPropertyAccessor<HdrToneMapDisplayMode>(2);
        }
    }
}
