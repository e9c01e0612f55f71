/*
 * Wraps Direct2D's built-in color matrix effect, taken from the default built-in catalog. Props
 * maps typed accessors onto the native effect's input 0 and its property indices 0 to 2, so each
 * index must match the native effect's property order.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Direct2D's color matrix effect: multiplies each pixel by a 5x4 matrix.
/// </summary>
public sealed class ColorMatrixEffect
    : DeviceEffect<ColorMatrixEffect.Props>
{
    public ColorMatrixEffect(IDeviceEffectFactory factory)
        : base(factory, BuiltInEffectCatalog.Default)
    {
    }

    public sealed class Props
        : DeviceEffectProperties
    {
        protected override DeviceEffectID ClassID => DeviceEffectIDs.ColorMatrix;

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<Matrix5x4Float> ColorMatrix => CreatePropertyAccessor(0, Matrix5x4FloatPropertyConverter.Instance);

        public EffectPropertyAccessor<ColorMatrixAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ColorMatrixAlphaMode>(1);

        public EffectPropertyAccessor<bool> ClampOutput => CreateBooleanPropertyAccessor(2);
    }
}
