/*
 * Wraps the effect identified by EffectIDs.Blend. It has two inputs, destination at index 0 and
 * source at index 1, and one enum property that selects the blend mode.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class BlendEffect
        : Direct2DEffect<BlendEffect.Props>
    {
        public BlendEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Blend;

            public EffectInputAccessor Destination => CreateInputAccessor(0);

            public EffectInputAccessor Source => CreateInputAccessor(1);

            /// <summary>
            /// Property index 0 is read and written as the BlendMode enum, with no named converter.
            /// </summary>
            public EffectPropertyAccessor<BlendMode> Mode => CreateEnumPropertyAccessor<BlendMode>(0);
        }
    }
}
