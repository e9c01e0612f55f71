/*
 * Exposes the flood effect's single color property at index 0, stored as a Vector4 by
 * reinterpreting the color's four floats.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class FloodProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Flood;

        public EffectPropertyAccessor<ColorRgba128Float> Color =>
            CreatePropertyAccessor<ColorRgba128Float>(0, ColorRgba128FloatAsVector4FloatPropertyMarshaler.Instance);
    }
}
