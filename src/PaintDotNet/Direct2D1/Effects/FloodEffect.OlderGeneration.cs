/*
 * Wraps the Direct2D flood effect, whose nested Props class exposes the effect's color setting.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class FloodEffect : Direct2DEffect<FloodEffect.Props>
    {
        public FloodEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Flood;

            /// <summary>
            /// Accesses effect property index 0, using the converter to translate between
            /// ColorPrgba128Float and the four-float vector form.
            /// </summary>
            public EffectPropertyAccessor<ColorPrgba128Float> Color =>
                CreatePropertyAccessor<ColorPrgba128Float>(0, ColorPrgba128FloatAsVector4FloatPropertyConverter.Instance);
        }
    }
}
