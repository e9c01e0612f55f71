/*
 * Wraps the bitmap source effect, which has no image input accessor. The image comes in through
 * the BitmapSource property at slot 0. Scale, interpolation, DPI correction, alpha mode and
 * orientation follow at slots 1 to 5: the enums go through the enum accessor, the rest through
 * per-type converters.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Renders an IBitmapSource to the output.
    /// </summary>
    /// <remarks>
    /// <see href="https://docs.microsoft.com/en-us/windows/win32/direct2d/bitmapsource"/>
    /// </remarks>
    internal sealed class BitmapSourceEffect
        : Direct2DEffect<BitmapSourceEffect.Props>
    {
        public BitmapSourceEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.BitmapSource;

            /// <summary>
            /// Unlike the other properties, this one carries an object reference rather than a
            /// plain value, so it uses ObjectRefPropertyConverter.
            /// </summary>
            public EffectPropertyAccessor<IBitmapSource> BitmapSource => CreatePropertyAccessor<IBitmapSource>(0, ObjectRefPropertyConverter<IBitmapSource>.Instance);
            public EffectPropertyAccessor<Vector2Float> Scale => CreatePropertyAccessor<Vector2Float>(1, Vector2FloatPropertyConverter.Instance);
            public EffectPropertyAccessor<BitmapSourceInterpolationMode> InterpolationMode => CreateEnumPropertyAccessor<BitmapSourceInterpolationMode>(2);
            public EffectPropertyAccessor<bool> EnableDpiCorrection => CreatePropertyAccessor<bool>(3, BooleanPropertyConverter.Instance);
            public EffectPropertyAccessor<BitmapSourceAlphaMode> AlphaMode => CreateEnumPropertyAccessor<BitmapSourceAlphaMode>(4);
            public EffectPropertyAccessor<BitmapSourceOrientation> Orientation => CreateEnumPropertyAccessor<BitmapSourceOrientation>(5);
        }
    }
}
