/*
 * Exposes the turbulence effect's seven properties at indices 0 to 6. Unlike the other effects
 * here, it declares no input accessor, only parameters.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class TurbulenceEffect : Direct2DEffect<TurbulenceEffect.Props>
    {
        public TurbulenceEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.Turbulence;

            public EffectPropertyAccessor<Rendering.Vector2Float> Offset => CreatePropertyAccessor(0, Vector2FloatPropertyConverter.Instance);

            /// <summary>
            /// Size is a SizeFloat stored as a Vector2 property.
            /// </summary>
            public EffectPropertyAccessor<Rendering.SizeFloat> Size => CreatePropertyAccessor(1, SizeFloatAsVector2FloatPropertyConverter.Instance);

            public EffectPropertyAccessor<Rendering.Vector2Float> BaseFrequency => CreatePropertyAccessor(2, Vector2FloatPropertyConverter.Instance);

            /// <summary>
            /// The octave count is an int to callers but is stored as an unsigned 32-bit property
            /// through the Int32AsUInt32 converter.
            /// </summary>
            public EffectPropertyAccessor<int> NumOctaves => CreatePropertyAccessor(3, Int32AsUInt32PropertyConverter.Instance);

            /// <summary>
            /// Seed, by contrast, is stored as a signed 32-bit property.
            /// </summary>
            public EffectPropertyAccessor<int> Seed => CreatePropertyAccessor(4, Int32PropertyConverter.Instance);

            public EffectPropertyAccessor<TurbulenceNoise> Noise => CreateEnumPropertyAccessor<TurbulenceNoise>(5);

            public EffectPropertyAccessor<bool> Stitchable => CreatePropertyAccessor(6, BooleanPropertyConverter.Instance);
        }
    }
}
