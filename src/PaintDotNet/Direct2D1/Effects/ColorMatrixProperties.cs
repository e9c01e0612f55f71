/*
 * Typed accessors for the color matrix effect: a 5x4 float matrix at index 0, an alpha mode enum
 * at 1 and a clamp flag at 2.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class ColorMatrixProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.ColorMatrix;

        public EffectPropertyAccessor<Matrix5x4Float> ColorMatrix => CreatePropertyAccessor<Matrix5x4Float>(0, Matrix5x4FloatPropertyMarshaler.Instance);
        public EffectPropertyAccessor<ColorMatrixAlphaMode> AlphaMode => CreatePropertyAccessor< ColorMatrixAlphaMode>(1, EnumPropertyMarshaler< ColorMatrixAlphaMode>.Instance);
        /// <summary>
        /// Each read of these properties calls CreatePropertyAccessor again.
        /// </summary>
        public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(2, BooleanPropertyMarshaler.Instance);
    }
}
