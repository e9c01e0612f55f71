/*
 * Maps the bitmap source effect's six properties, indices 0 to 5, to typed accessors: the bitmap
 * itself, a two-float scale, a DPI correction flag and three enum settings for interpolation,
 * alpha handling and orientation.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class BitmapSourceProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.BitmapSource;

        /// <summary>
        /// The bitmap is marshaled as an object reference, unlike the plain values at indices 1 to
        /// 5.
        /// </summary>
        public EffectPropertyAccessor<IBitmapSource> BitmapSource => CreatePropertyAccessor<IBitmapSource>(0, ObjectRefPropertyMarshaler<IBitmapSource>.Instance);
        public EffectPropertyAccessor<Vector2Float> Scale => CreatePropertyAccessor<Vector2Float>(1, Vector2FloatPropertyMarshaler.Instance);
        public EffectPropertyAccessor<BitmapSourceInterpolationMode> InterpolationMode => CreatePropertyAccessor<BitmapSourceInterpolationMode>(2, EnumPropertyMarshaler<BitmapSourceInterpolationMode>.Instance);
        public EffectPropertyAccessor<bool> EnableDpiCorrection => CreatePropertyAccessor<bool>(3, BooleanPropertyMarshaler.Instance);
        public EffectPropertyAccessor<BitmapSourceAlphaMode> AlphaMode => CreatePropertyAccessor<BitmapSourceAlphaMode>(4, EnumPropertyMarshaler<BitmapSourceAlphaMode>.Instance);
        public EffectPropertyAccessor<BitmapSourceOrientation> Orientation => CreatePropertyAccessor<BitmapSourceOrientation>(5, EnumPropertyMarshaler<BitmapSourceOrientation>.Instance);
    }
}
