/*
 * Wraps the effect identified by EffectIDs.Atlas and exposes one input and two rectangle
 * properties through typed accessors built by the base properties class.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class AtlasEffect
        : Direct2DEffect<AtlasEffect.Props>
    {
        public AtlasEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Atlas;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Property index 0. The rectangle is stored as a four-float vector through the shared
            /// RectFloat converter, and InputPaddingRect at index 1 is stored the same way.
            /// </summary>
            public EffectPropertyAccessor<RectFloat> InputRect => CreatePropertyAccessor(0, RectFloatAsVector4FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<RectFloat> InputPaddingRect => CreatePropertyAccessor(1, RectFloatAsVector4FloatPropertyConverter.Instance);
        }
    }
}
