/*
 * Wraps the effect identified by EffectIDs.Crop. It has one input, a crop rectangle at property
 * index 0 and a border mode enum at index 1.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class CropEffect
        : Direct2DEffect<CropEffect.Props>
    {
        public CropEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Crop;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// The RectFloat uses the same rectangle-to-Vector4 converter as the atlas effect's
            /// rectangles.
            /// </summary>
            public EffectPropertyAccessor<RectFloat> Rect => CreatePropertyAccessor(0, RectFloatAsVector4FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<BorderMode> BorderMode => CreateEnumPropertyAccessor<BorderMode>(1);
        }
    }
}
