/*
 * Wraps the effect identified by EffectIDs.Brightness. It has one input plus white and black
 * points, each a two-float vector handled by the shared Vector2Float converter.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class BrightnessEffect
        : Direct2DEffect<BrightnessEffect.Props>
    {
        public BrightnessEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Brightness;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The index argument picks which effect property the accessor reads and writes.
            /// Swapping 0 and 1 would swap the white and black points.
            /// </summary>
            public EffectPropertyAccessor<Vector2Float> WhitePoint => CreatePropertyAccessor(0, Vector2FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<Vector2Float> BlackPoint => CreatePropertyAccessor(1, Vector2FloatPropertyConverter.Instance);
        }
    }
}
