/*
 * Describes the arithmetic composite effect's two inputs, Source at input index 0 and Destination
 * at 1, plus a four-float coefficient vector and a clamp flag.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class ArithmeticCompositeProperties
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.ArithmeticComposite;

        public EffectInputAccessor Source => CreateInputAccessor(0);

        public EffectInputAccessor Destination => CreateInputAccessor(1);

        /// <summary>
        /// Property indices are numbered apart from input indices, so this index 0 does not clash
        /// with Source.
        /// </summary>
        public EffectPropertyAccessor<Vector4Float> Coefficients =>
            CreatePropertyAccessor<Vector4Float>(0, Vector4FloatPropertyMarshaler.Instance);

        public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor<bool>(1, BooleanPropertyMarshaler.Instance);
    }
}
