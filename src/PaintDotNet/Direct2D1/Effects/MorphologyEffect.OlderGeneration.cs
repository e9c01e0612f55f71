/*
 * Describes the morphology effect: an enum mode at index 0, then integer width and height at
 * indices 1 and 2.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class MorphologyEffect
    : Direct2DEffect<MorphologyEffect.Props>
{
    public MorphologyEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Morphology;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<MorphologyMode> Mode => CreateEnumPropertyAccessor<MorphologyMode>(
            0);

        /// <summary>
        /// Width and height are ints to callers but are stored as UInt32 through
        /// Int32AsUInt32PropertyConverter.
        /// </summary>
        public EffectPropertyAccessor<int> Width => CreatePropertyAccessor<int>(
            1,
            Int32AsUInt32PropertyConverter.Instance);

        public EffectPropertyAccessor<int> Height => CreatePropertyAccessor<int>(
            2,
            Int32AsUInt32PropertyConverter.Instance);
    }
}
