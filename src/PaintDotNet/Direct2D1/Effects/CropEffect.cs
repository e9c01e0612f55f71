/*
 * Wraps Direct2D's built-in crop effect from the default catalog. Props exposes input 0, the crop
 * rectangle at index 0 stored as a four-float vector, and the border mode at index 1.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's crop effect: limits its input to a rectangle.
/// </summary>
public sealed class CropEffect
    : DeviceEffect<CropEffect.Props>
{
    public CropEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.Crop;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<RectFloat> Rect => CreatePropertyAccessor(0, RectFloatAsVector4FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1);
    }
}
